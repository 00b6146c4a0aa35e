/*
 * Turns a horizontal drag on an on-screen wheel into a steering value from -1 to 1, sends it to
 * the player car scaled by CONST.STEERING_WHEEL_FACTOR, and rotates the wheel graphic up to 90
 * degrees either way. While steering is active and the game is not paused, each frame applies the
 * stored value, reads a new one, rebuilds the hit rectangle and rotates the graphic. A finger that
 * starts on the wheel keeps steering after it slides out of the rectangle, until it lifts. Gamepad
 * activity hides the wheel, and a touch shows it again if the virtual wheel is selected.
 */
using UnityEngine;

public class SteeringWheelController : MonoBehaviour
{
    const int FINGER_NONE = -1;

    /// <summary>
    /// Parent object: it is rotated, and its position centers the hit rectangle; m_steering is the
    /// child that is shown or hidden.
    /// </summary>
    GameObject steeringGO;
    carController m_playerRef;
    UIStateToggleBtn m_steering;

    /// <summary>
    /// Whether a press is steering this frame; ScreenPosToSteeringVal returns 0 when false.
    /// </summary>
    bool m_isActive;
    float m_steeringVal;
    public static SteeringWheelController INSTANCE = null;
    float m_steeringWheelSensitivity;
    Rect m_steeringRect, m_steeringRectExtra;
    bool m_steeringActive;
    int m_carIndex;
    eCarType m_currentCar;
    /// <summary>
    /// Finger holding the wheel; it keeps steering while down even outside the rectangle.
    /// </summary>
    int m_fingerIndex = FINGER_NONE;

    void Start()
    {
        INSTANCE = this;

        steeringGO = gameObject.transform.FindChild("HUD_STEERING").gameObject;
        m_steering = gameObject.transform.FindChild("HUD_STEERING/STEERING").GetComponent<UIStateToggleBtn>();
        m_carIndex = CAR_SPECS.GetCurrentCarIndex();
        m_currentCar = CAR_SPECS.GetCarUnlockOrder(m_carIndex);

        InitSteering();
        updateRect();
    }

    void Update()
    {
        if (m_steeringActive && GameController.GetInstance().GameCurrentState != GameState.GamePaused)
        {
            //get ref of player if not exists
            if (!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            //acutally apply the steering state to the car if there is a car
            if (m_playerRef != null)
            {
                // Applies the value read in the previous frame, because m_steeringVal is refreshed
                // below.
                m_playerRef.SteerInput(m_steeringVal * CONST.STEERING_WHEEL_FACTOR);
            }

            //update the steering state with the current value
            m_steeringVal = GetSteeringVal();
            updateRect();
            UpdateGraphics();
        }
    }

    void UpdateGraphics()
    {
        // Example: -1 gives +90 degrees on z and 1 gives -90.
        steeringGO.transform.localEulerAngles = new Vector3(0, 0, (-m_steeringVal * 90));
    }
    
    float GetSteeringVal()
    {
        float steerVal = 0;
        // Mouse path: m_isActive latches true once a press lands inside the rectangle and stays
        // true while the button is held, even when dragged out, so a press that starts outside
        // steers 0. Releasing clears it.
        if ((Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
        {
            if (Input.GetMouseButtonDown(0) || Input.GetMouseButton(0))
            {
                if (m_steeringRect.Contains(Input.mousePosition))
                {
                    m_isActive = true;
                }
                steerVal = ScreenPosToSteeringVal(Input.mousePosition);
            }
            else
            {
                m_isActive = false;
            }
        }
        else
        {
            var screenPos = Vector3.zero;
            // Reset every frame on touch devices, so steering stops when no qualifying touch is
            // found.
            m_isActive = false;

            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);
                // After the loop screenPos is the selected touch if the loop broke, otherwise the
                // last touch with m_isActive false, so the value is 0. With no touches it stays
                // zero.
                screenPos = touch.position;

                if (touch.phase == TouchPhase.Began || touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                {
                    // A new finger inside the rectangle takes over m_fingerIndex.
                    if (m_steeringRect.Contains(screenPos))
                    {
                        m_isActive = true;
                        m_fingerIndex = touch.fingerId;
                        break;
                    }
                    else if (m_fingerIndex == touch.fingerId)
                    {
                        m_isActive = true;
                        break;
                    }
                }
                else if (m_fingerIndex == touch.fingerId)
                { // cleanup
                    // Lifting or cancelling the tracked finger releases it.
                    if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                    {
                        m_fingerIndex = FINGER_NONE;
                        m_isActive = false;
                        break;
                    }
                }
            }
            steerVal = ScreenPosToSteeringVal(screenPos);
        }
        return steerVal;
    }

    /// <summary>
    /// Only x matters. Example: rect x=100, width=200 gives halfWidth 100; x=150 gives (50-100)/100
    /// = -0.5, x=350 clamps to 1, and x=80 clamps to -1.
    /// </summary>
    float ScreenPosToSteeringVal(Vector2 screenPos)
    {
        if (m_isActive)
        {
            float halfWidth = m_steeringRect.width / 2.0f;
            float localPos = screenPos.x - m_steeringRect.x;
            if (localPos < 0.0f)
            {
                return -1.0f;
            }
            else if (localPos > m_steeringRect.width)
            {
                return 1.0f;
            }
            return (localPos - halfWidth) / halfWidth;
        }
        return 0.0f;
    }

    void OnGamePadOpen()
    {
        // m_steering is null until Start runs, and OnEnable may bind these callbacks first.
        if (m_steeringActive && m_steering != null)
        {
            m_steeringActive = false;
            m_steering.Hide(true);
        }
    }

    void OnGamePadClose()
    {
        // The setting is read at call time, so a change applies on the next touch.
        bool steeringActive = (GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel) ? true : false;
        if (steeringActive && m_steering != null)
        {
            m_steeringActive = true;
            m_steering.Hide(false);
        }
    }

    //---------------------------------------------------------------------------------
    /* On controller inits */
    void OnEnable()
    {
        if (RRInput.Instance)
        {
            RRInput.Instance.BindListenToActivity(OnActivity);
            RRInput.Instance.BindListenToTouch(OnTouch);
        }
    }

    void OnDisable()
    {
        if (RRInput.Instance)
        {
            RRInput.Instance.UnbindListenToActivity(OnActivity);
            RRInput.Instance.UnbindListenToTouch(OnTouch);
        }
    }

    protected virtual void OnActivity(bool everHadActivity)
    {
        // The wheel is hidden only when everHadActivity is false.
        if (everHadActivity) { return; }
        OnGamePadOpen();
    }

    protected virtual void OnTouch()
    {
        OnGamePadClose();
    }

    public void updateRect()
    {
        // Unscaled rectangle (multipliers 1.0) centered on the rotating parent.
        m_steeringRect = GameUtil.CreateRectAroundUIShape(steeringGO.transform.position, m_steering.width, m_steering.height, 1.0f, 1.0f);
    }

    public void InitSteering()
    {
        m_steeringActive = (GAME_SETTINGS.SteeringType == eSteeringType.virtual_wheel) ? true : false;

        // An active controller overrides the virtual-wheel setting.
        if (RRInput.AnyActiveController())
        {
            m_steeringActive = false;
        }
        m_steering.Hide(!m_steeringActive);
    }
}
