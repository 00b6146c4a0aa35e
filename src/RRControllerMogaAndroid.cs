/*
 * Wraps a MOGA gamepad, reached through the Android JNI bridge, as an RRControllerBase input
 * source. Each Update checks the Unity activity's window focus. PollMogaInput then reads
 * connection state, raw button readings and stick values from MOGAController, tells RRInput when
 * the pad connects or drops, and feeds each button and axis through a per-poll state machine.
 * GetKey, GetKeyDown, GetKeyUp and GetAxis only read the arrays that the poll filled, so their
 * answers change once per poll. Update turns released buttons and fresh stick pushes into
 * navigation, Ok, Cancel, Start and Select callbacks, and falls back to the Escape key as a
 * device-back signal when polling yields nothing or the window lacks focus.
 */
using UnityEngine;

public class RRControllerMogaAndroid : RRControllerBase
{
    /// <summary>
    /// Set by OnApplicationFocus; decides whether MOGAController is resumed or paused.
    /// </summary>
    private bool mFocused = false;
    /// <summary>
    /// True from a poll that sees ACTION_CONNECTED until the next poll that does not. IsAvailable
    /// returns it, and PollMogaInput compares against it so connect and disconnect callbacks fire
    /// once per transition.
    /// </summary>
    private bool mConnected = false;

    /// <summary>
    /// Recomputed on every connected poll: true when any of the twelve button readings equals
    /// ACTION_DOWN.
    /// </summary>
    private bool mAnyKey = false;
    private bool mAnyAxis = false;

    MOGAController mController;

    AndroidJavaObject mActivity;
    /// <summary>
    /// Last hasWindowFocus result from the activity; Update compares each frame's reading with it
    /// to detect a change.
    /// </summary>
    bool mWindowFocusState = true;

    /// <summary>
    /// Integer codes compared with MOGAController results. Several share a value (ACTION_DOWN,
    /// ACTION_FALSE and ACTION_DISCONNECTED are all 0), so which name applies depends on which call
    /// produced the number.
    /// </summary>
    private class Controller
    {
        public const int ACTION_DOWN = 0;
        public const int ACTION_UP = 1;
        public const int ACTION_FALSE = 0;
        public const int ACTION_TRUE = 1;
        public const int ACTION_DISCONNECTED = 0;
        public const int ACTION_CONNECTED = 1;
        public const int ACTION_CONNECTING = 2;
    }

    /// <summary>
    /// Each name indexes mInputList; qty is the number of button slots.
    /// </summary>
    public enum eMogaKeyCode
    {
        KEYCODE_BUTTON_A, // A button
        KEYCODE_BUTTON_B, // B button
        KEYCODE_BUTTON_X, // X button
        KEYCODE_BUTTON_Y,  // Y button
        KEYCODE_BUTTON_START,// Start button
        KEYCODE_BUTTON_SELECT,// Select button
        KEYCODE_BUTTON_L1,// Left shoulder button
        KEYCODE_BUTTON_R1,// Right shoulder button
        KEYCODE_DPAD_UP,// DPad up
        KEYCODE_DPAD_DOWN,// DPad down
        KEYCODE_DPAD_LEFT,// DPad left
        KEYCODE_DPAD_RIGHT,// DPad right
        qty
    } 


    /// <summary>
    /// Each name indexes mAxisValue, where the raw stick reading for that code is stored.
    /// </summary>
    public enum eMogaAxisCode
    {
        AXIS_Y,  // Left Analog stick Y axis
        AXIS_X,  // Left Analog stick X axis
        AXIS_Z,  // Right Analog stick X axis
        AXIS_RZ, // Right Analog stick Y axis
        AXIS_LT, // Analog Left Shoulder Button
        AXIS_RT,  // Analog Right Shoulder Button
        qty
    };

    /// <summary>
    /// Per-poll button state: UNDEFINE is idle, DOWN lasts one poll after a press, HOLD follows
    /// while the press continues, and UP lasts one poll after release.
    /// </summary>
    public enum eMogaKeyState
    {
        MOGA_KEY_UP = 0,
        MOGA_KEY_HOLD = 1,
        MOGA_KEY_DOWN = 2,
        MOGA_KEY_UNDEFINE = 3,
    }

    /// <summary>
    /// mInputList is indexed by eMogaKeyCode, m_AxisList and mAxisCodeMap by RRInput.eAxis, and
    /// mAxisValue by eMogaAxisCode.
    /// </summary>
    eMogaKeyState[ ] mInputList = new eMogaKeyState[17];
    eMogaKeyState[ ] m_AxisList = new eMogaKeyState[ 10 ];
    eMogaAxisCode[ ] mAxisCodeMap = new eMogaAxisCode[ 10 ];


    float[ ] mAxisValue = new float[ 10 ];

    public RRControllerMogaAndroid( )
    {

        // Starts each button at UNDEFINE. The array default of 0 is MOGA_KEY_UP, so without this
        // GetKeyUp would report a release for every button before the first poll.
        mInputList[ 0 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 1 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 2 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 3 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 4 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 5 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 6 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 7 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 8 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 9 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 10 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        mInputList[ 11 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;

        // GetAxis translates an RRInput axis through this table: Axis0 reads the left stick X,
        // Axis1 its Y, and Axis5 and Axis6 the analog shoulders.
        mAxisCodeMap[ (int)RRInput.eAxis.Axis0 ] = eMogaAxisCode.AXIS_X;
        mAxisCodeMap[ (int)RRInput.eAxis.Axis1 ] = eMogaAxisCode.AXIS_Y;
        mAxisCodeMap[ (int)RRInput.eAxis.Axis5 ] = eMogaAxisCode.AXIS_LT;
        mAxisCodeMap[ (int)RRInput.eAxis.Axis6 ] = eMogaAxisCode.AXIS_RT;

        // The four mapped axes start idle for the same reason the buttons do.
        m_AxisList[ (int)RRInput.eAxis.Axis0 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        m_AxisList[ (int)RRInput.eAxis.Axis5 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        m_AxisList[ (int)RRInput.eAxis.Axis1 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        m_AxisList[ (int)RRInput.eAxis.Axis6 ] = eMogaKeyState.MOGA_KEY_UNDEFINE;

        // Fetches the current Unity Android activity through JNI so Update can poll its window
        // focus. The first reading seeds mWindowFocusState, so no focus change fires on the first
        // frame.
        AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        mActivity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        mWindowFocusState = mActivity.Call<bool>( "hasWindowFocus" );
        mController = new MOGAController();
        
        if( mFocused )
            resumeController();


        Debug.Log( this.GetType().ToString() + " Initialized!" );
    }

    public override string Name()
    {
        return this.Type().ToString();
    }

    /// <summary>
    /// Reflects the last poll's connection state, so it stays false until an Update sees the pad
    /// connected.
    /// </summary>
    public override bool IsAvailable()
    {
        return mConnected;
    }

    public override bool IsUIDependant()
    {
        return false;
    }

    public override RRControllerBase.eControllerType Type()
    {
        return RRControllerBase.eControllerType.MogaAndroid;
    }

    /// <summary>
    /// Two-step lookup: the RRInput axis becomes a MOGA axis code, then the value PollMogaInput
    /// stored for that code is returned, as zeroed or refreshed on the latest poll.
    /// </summary>
    public override float GetAxis( RRInput.eAxis nAxis )
    {
        eMogaAxisCode axisCode = mAxisCodeMap[ (int)nAxis ];
        return mAxisValue[ (int)axisCode ];
    }

    /// <summary>
    /// Shared mapping for GetKey, GetKeyDown and GetKeyUp. Action0 to Action3 are D-pad left, up,
    /// right and down; Action4 is A or R1, Action5 is X, Action6 is Y or Select, Action7 is B or
    /// L1, and Action8 is Start; any other key gives false. GetKey is true only in HOLD, so not on
    /// the first poll of a press.
    /// </summary>
    public override bool GetKey( RRInput.eKey nKey )
    {
        switch( nKey )
        {

            case ( RRInput.eKey.Action0 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_LEFT ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action1 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_UP ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action2 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_RIGHT ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action3 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_DOWN ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action4 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_A ] == eMogaKeyState.MOGA_KEY_HOLD || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_R1 ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action5 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_X ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action6 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_Y ] == eMogaKeyState.MOGA_KEY_HOLD || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_SELECT ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action7 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_B ] == eMogaKeyState.MOGA_KEY_HOLD || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_L1 ] == eMogaKeyState.MOGA_KEY_HOLD;
            case ( RRInput.eKey.Action8 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_START ] == eMogaKeyState.MOGA_KEY_HOLD;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only on the single poll where a press moves from UNDEFINE to DOWN.
    /// </summary>
    public override bool GetKeyDown( RRInput.eKey nKey )
    {
        switch( nKey )
        {

            case ( RRInput.eKey.Action0 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_LEFT ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action1 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_UP ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action2 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_RIGHT ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action3 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_DOWN ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action4 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_A ] == eMogaKeyState.MOGA_KEY_DOWN || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_R1 ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action5 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_X ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action6 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_Y ] == eMogaKeyState.MOGA_KEY_DOWN || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_SELECT ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action7 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_B ] == eMogaKeyState.MOGA_KEY_DOWN || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_L1 ] == eMogaKeyState.MOGA_KEY_DOWN;
            case ( RRInput.eKey.Action8 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_START ] == eMogaKeyState.MOGA_KEY_DOWN;
            default:
                return false;
        }
    }

    /// <summary>
    /// True only on the single poll after a held button is released.
    /// </summary>
    public override bool GetKeyUp( RRInput.eKey nKey )
    {
        switch( nKey )
        {
            case ( RRInput.eKey.Action0 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_LEFT ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action1 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_UP ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action2 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_RIGHT ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action3 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_DPAD_DOWN ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action4 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_A ] == eMogaKeyState.MOGA_KEY_UP || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_R1 ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action5 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_X ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action6 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_Y ] == eMogaKeyState.MOGA_KEY_UP || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_SELECT ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action7 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_B ] == eMogaKeyState.MOGA_KEY_UP || mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_L1 ] == eMogaKeyState.MOGA_KEY_UP;
            case ( RRInput.eKey.Action8 ):
                return mInputList[ (int)eMogaKeyCode.KEYCODE_BUTTON_START ] == eMogaKeyState.MOGA_KEY_UP;
            default:
                return false;
        }
    }

    /// <summary>
    /// Reports button readings only; stick movement does not count.
    /// </summary>
    public override bool HasActivity()
    {
        return mAnyKey;
    }

    public override bool HasAxisActivity()
    {
        return mAnyAxis;
    }

    public override bool HasKeyActivity()
    {
        return mAnyKey;
    }

    /// <summary>
    /// Reused for every navigation callback; isDirty and controllerType are reset before each call.
    /// </summary>
    eInputEvent evtMOGA = new eInputEvent();

    public override void Update()
    {

        // Focus is polled from the activity every frame. On a change, the audio listener is paused
        // while unfocused and OnFocusChange reports the new state.
        if( mActivity != null )
        {
            bool w = mActivity.Call<bool>( "hasWindowFocus" );

            if( mWindowFocusState != w )
            {
                mWindowFocusState = w;
                AudioListener.pause = !mWindowFocusState;

                Debug.Log( "Focus State has Changed -> " + mWindowFocusState );

                if( mWindowFocusState )
                    OnFocusChange( true );
                else
                    OnFocusChange( false );
            }
        }

        // PollMogaInput runs first so key and axis states are fresh. It returns false while
        // disconnected, and input is ignored while unfocused even though the poll still advanced
        // the state machines.
        if( PollMogaInput() && mWindowFocusState )
        {
  

            // A stick counts once per push, because GetAxisKeyDown is true only on the poll where
            // the X magnitude first passes 0.5, and the sign picks the direction. D-pad navigation
            // fires on release instead, through GetKeyUp.
            if( ( this.GetAxisKeyDown( RRInput.eAxis.Axis0 ) && this.GetAxis( RRInput.eAxis.Axis0 ) < -0.5f ) ||
                this.GetKeyUp( RRInput.eKey.Action0 ) )
            {
                evtMOGA.isDirty = false;
                evtMOGA.controllerType = Type();
                OnNavigationChange( RRInput.eInputNavigation.Left , ref evtMOGA );
            }
            else if( ( this.GetAxisKeyDown( RRInput.eAxis.Axis0 ) && this.GetAxis( RRInput.eAxis.Axis0 ) > 0.5f ) ||
                     this.GetKeyUp( RRInput.eKey.Action2 ) )
            {
                evtMOGA.isDirty = false;
                evtMOGA.controllerType = Type();
                OnNavigationChange( RRInput.eInputNavigation.Right , ref evtMOGA );
            }

            // Axis1 is stored negated in PollMogaInput, so a positive value here means the stick
            // is pushed up.
            if( ( this.GetAxisKeyDown( RRInput.eAxis.Axis1 ) && this.GetAxis( RRInput.eAxis.Axis1 ) > 0.5f ) ||
                this.GetKeyUp( RRInput.eKey.Action1 ) )
            {
                evtMOGA.isDirty = false;
                evtMOGA.controllerType = Type();
                OnNavigationChange( RRInput.eInputNavigation.Up , ref evtMOGA );
            }
            else if( ( this.GetAxisKeyDown( RRInput.eAxis.Axis1 ) && this.GetAxis( RRInput.eAxis.Axis1 ) < -0.5f ) ||
                   this.GetKeyUp( RRInput.eKey.Action3 ) )
            {
                evtMOGA.isDirty = false;
                evtMOGA.controllerType = Type();
                OnNavigationChange( RRInput.eInputNavigation.Down , ref evtMOGA );
            }

            // Button commands fire on release: A or R1 gives Ok, B or L1 Cancel, Start Start, and
            // X Select.
            if( this.GetKeyUp( RRInput.eKey.Action4 ) )
            {
                OnOk( Type() );
            }

            if( this.GetKeyUp( RRInput.eKey.Action7 ) )
			{
				OnCancel(Type());
			}

            if( this.GetKeyUp( RRInput.eKey.Action8 ) )
            {
                OnStart(Type());
            }

            if( this.GetKeyUp( RRInput.eKey.Action5 ) )
            {
                OnSelect( Type() );
            }

        }
        //lets go back with keyboards
        else if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Reached only when polling returned false or the window is unfocused, so Escape acts
            // as device back only then.
            OnDeviceBack( Type() );
        }
    }

    private void resumeController()
    {
        if( mController != null )
            mController.onResume();
    }

    private void pauseController()
    {
        if( mController != null )
            mController.onPause();
    }

    /// <summary>
    /// Stores the focus flag and forwards the change to MOGAController as onResume or onPause.
    /// </summary>
    private void OnApplicationFocus( bool focus )
    {
        mFocused = focus;

        if( mFocused )
            resumeController();
        else
            pauseController();
    }

    /// <summary>
    /// Shuts the MOGA controller down and drops the reference. Afterwards PollMogaInput returns
    /// false, and resumeController and pauseController skip their calls.
    /// </summary>
    private void OnDestroy()
    {
        if( mController != null )
        {
            mController.exit();
            mController = null;
        }
    }

    private bool PollMogaInput()
    {
        if( mController != null )
        {
            // The first reading is compared with ACTION_CONNECTED. The second is compared with
            // ACTION_TRUE to decide whether stick values are read.
            int state = mController.getState( 1 );

            int motionEvent = mController.getState( 4 );

            if( state == Controller.ACTION_CONNECTED )
            {
                // Connect edge: makes this pad RRInput's current controller and fires OnActive. It
                // runs before mConnected is set, so later polls skip it.
                if( !mConnected )
                {
                    RRInput.Instance.SetController( RRControllerBase.eControllerType.MogaAndroid );
                    OnActive( Type() );
                    Debug.Log( "Activating " + Type().ToString() );
                }

                mConnected = true;
            }
            else
            {
                // Disconnect edge: fires OnInactive and asks RRInput to switch to another
                // controller, once per loss.
                if( mConnected )
                {
                    OnInactive( Type() );

                    RRInput.Instance.SetAnotherController( Type() );

                    Debug.Log( "DeActivating " + Type().ToString() );
                }

                mConnected = false;

            }


            // While disconnected, button and axis states stay as they were at the last connected
            // poll.
            if( !mConnected )
                return false;

            // Button events
            int keyCode_a = mController.getKeyCode( 96 );
            int keyCode_b = mController.getKeyCode( 97 );
            int keyCode_x = mController.getKeyCode( 99 );
            int keyCode_y = mController.getKeyCode( 100 );
            int keyCode_start = mController.getKeyCode( 108 );
            int keyCode_select = mController.getKeyCode( 109 );
            int keyCode_l1 = mController.getKeyCode( 102 );
            int keyCode_r1 = mController.getKeyCode( 103 );
            int keyCode_dp_up = mController.getKeyCode( 19 );
            int keyCode_dp_down = mController.getKeyCode( 20 );
            int keyCode_dp_left = mController.getKeyCode( 21 );
            int keyCode_dp_right = mController.getKeyCode( 22 );

            // Stick values are zeroed every poll and refilled only when the motion reading equals
            // ACTION_TRUE. Without it, every axis reads 0 and held axes move to UP.
            mAxisValue[ (int)eMogaAxisCode.AXIS_X ] = 0;
            mAxisValue[ (int)eMogaAxisCode.AXIS_Y ] = 0;
            mAxisValue[ (int)eMogaAxisCode.AXIS_LT ] = 0;
            mAxisValue[ (int)eMogaAxisCode.AXIS_RT ] = 0;

            if( motionEvent == Controller.ACTION_TRUE )
            {
                mAxisValue[ (int)eMogaAxisCode.AXIS_X ] = mController.getAxisValue( 0 );
                // The raw Y reading is negated so pushing up gives a positive value, matching the
                // Up test in Update.
                mAxisValue[ (int)eMogaAxisCode.AXIS_Y ] = mController.getAxisValue( 1 ) * -1.0f;
                mAxisValue[ (int)eMogaAxisCode.AXIS_LT ] = mController.getAxisValue( 17 );
                mAxisValue[ (int)eMogaAxisCode.AXIS_RT ] = mController.getAxisValue( 18 );
            }


            // Each call advances one button's state by exactly one step, so every connected poll
            // moves a fresh press from DOWN to HOLD.
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_A , keyCode_a );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_B , keyCode_b );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_X , keyCode_x );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_Y , keyCode_y );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_START , keyCode_start );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_SELECT , keyCode_select );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_L1 , keyCode_l1 );
            ProcessInput( eMogaKeyCode.KEYCODE_BUTTON_R1 , keyCode_r1 );
            ProcessInput( eMogaKeyCode.KEYCODE_DPAD_UP , keyCode_dp_up );
            ProcessInput( eMogaKeyCode.KEYCODE_DPAD_DOWN , keyCode_dp_down );
            ProcessInput( eMogaKeyCode.KEYCODE_DPAD_LEFT , keyCode_dp_left );
            ProcessInput( eMogaKeyCode.KEYCODE_DPAD_RIGHT , keyCode_dp_right );


            // Runs after mAxisValue is filled above, since the stick values reach ProcessAxisInput
            // through GetAxis.
            ProcessAxisInput( RRInput.eAxis.Axis0 , this.GetAxis( RRInput.eAxis.Axis0 ) );
            ProcessAxisInput( RRInput.eAxis.Axis1 , this.GetAxis( RRInput.eAxis.Axis1 ) );
            ProcessAxisInput( RRInput.eAxis.Axis5 , this.GetAxis( RRInput.eAxis.Axis5 ) );
            ProcessAxisInput( RRInput.eAxis.Axis6 , this.GetAxis( RRInput.eAxis.Axis6 ) );

            if( keyCode_a == Controller.ACTION_DOWN ||
                keyCode_b == Controller.ACTION_DOWN ||
                keyCode_x == Controller.ACTION_DOWN ||
                keyCode_y == Controller.ACTION_DOWN ||
                keyCode_start == Controller.ACTION_DOWN ||
                keyCode_select == Controller.ACTION_DOWN ||
                keyCode_l1 == Controller.ACTION_DOWN ||
                keyCode_r1 == Controller.ACTION_DOWN ||
                keyCode_dp_up == Controller.ACTION_DOWN ||
                keyCode_dp_down == Controller.ACTION_DOWN ||
                keyCode_dp_left == Controller.ACTION_DOWN ||
                keyCode_dp_right == Controller.ACTION_DOWN )
            {
                mAnyKey = true;
            }
            else
            {
                mAnyKey = false;
            }

            Debug.Log( "POLL MOGA TRUE" );

            return true;
        }

        return false;
    }

    /// <summary>
    /// Transitions per poll: a DOWN reading moves UNDEFINE to DOWN, moves DOWN to HOLD and keeps
    /// HOLD; an UP reading moves HOLD to UP; anything else, including an UP reading while in DOWN
    /// or UP, resets to UNDEFINE. A press held three polls and then released runs UNDEFINE, DOWN,
    /// HOLD, HOLD, UP, UNDEFINE. A press seen on only one poll goes DOWN and then UNDEFINE, never
    /// UP.
    /// </summary>
    void ProcessInput( eMogaKeyCode key, int value )
    {
        if( value == Controller.ACTION_DOWN &&
            mInputList[ (int)key ] == eMogaKeyState.MOGA_KEY_DOWN )
        {
            mInputList[ (int)key ] = eMogaKeyState.MOGA_KEY_HOLD;
        }
        else if( value == Controller.ACTION_DOWN &&
            mInputList[ (int)key ] == eMogaKeyState.MOGA_KEY_UNDEFINE )
        {
            mInputList[ (int)key ] = eMogaKeyState.MOGA_KEY_DOWN;
        }
        else if( value == Controller.ACTION_UP &&
            mInputList[ (int)key ] == eMogaKeyState.MOGA_KEY_HOLD )
        {
            mInputList[ (int)key ] = eMogaKeyState.MOGA_KEY_UP;
        }
        else if( mInputList[ (int)key ] == eMogaKeyState.MOGA_KEY_HOLD &&
            value == Controller.ACTION_DOWN )
        {
            mInputList[ (int)key ] = eMogaKeyState.MOGA_KEY_HOLD;
        }
        else
        {
            mInputList[ (int)key ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        }
    }

    bool GetAxisKey( RRInput.eAxis axis )
    {
        if( m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_HOLD )
            return true;

        return false;
    }


    /// <summary>
    /// Update uses this to fire one navigation event per stick push.
    /// </summary>
    bool GetAxisKeyDown( RRInput.eAxis axis )
    {

        if( m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_DOWN )
            return true;

        return false;
    }

    bool GetAxisKeyUp( RRInput.eAxis axis )
    {

        if( m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_UP )
            return true;

        return false;
    }

    /// <summary>
    /// Same state machine as ProcessInput, with a magnitude above 0.5 counting as pressed. For X
    /// readings of 0.8, 0.9 and 0, the state runs UNDEFINE to DOWN, then HOLD, then UP. Release
    /// needs a value approximately 0, so a held axis that drops to 0.3 goes straight to UNDEFINE
    /// without UP.
    /// </summary>
    void ProcessAxisInput( RRInput.eAxis axis, float value )
    {
        if( Mathf.Abs( value ) > 0.5f &&
            m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_DOWN )
        {
            m_AxisList[ (int)axis ] = eMogaKeyState.MOGA_KEY_HOLD;
        }
        else if( Mathf.Abs( value ) > 0.5f &&
            m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_UNDEFINE )
        {
            m_AxisList[ (int)axis ] = eMogaKeyState.MOGA_KEY_DOWN;
        }
        else if( Mathf.Approximately( value, 0 ) &&
            m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_HOLD )
        {
            m_AxisList[ (int)axis ] = eMogaKeyState.MOGA_KEY_UP;
        }
        else if( m_AxisList[ (int)axis ] == eMogaKeyState.MOGA_KEY_HOLD &&
            Mathf.Abs( value ) > 0.5f )
        {
            m_AxisList[ (int)axis ] = eMogaKeyState.MOGA_KEY_HOLD;
        }
        else
        {
            m_AxisList[ (int)axis ] = eMogaKeyState.MOGA_KEY_UNDEFINE;
        }
    }

    private static float CLAMP_VALUE = 0.2f;

}
