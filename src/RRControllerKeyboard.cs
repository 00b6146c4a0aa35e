/*
 * Reads the Unity keyboard as one RRControllerBase input source. A per-key table maps each
 * RRInput.eKey to a KeyCode for GetKey and GetKeyUp, while Update turns fixed keys into Start, Ok,
 * Cancel and navigation callbacks. Update does nothing unless RRInput's current controller reports
 * the Keyboard type. The OnlyNavWithArrows flag, read by both Update and HasKeyActivity, drops the
 * WASD keys and the Escape and Backspace callbacks.
 */
using UnityEngine;

public class RRControllerKeyboard : RRControllerBase
{
    /// <summary>
    /// Indexed by (int)RRInput.eKey; KeyCode.None marks an unbound key, which GetKey and GetKeyUp
    /// report as not pressed without querying Input.
    /// </summary>
    private KeyCode[ ] m_arKeyCodeMap = new KeyCode[ (int)RRInput.eKey.qty ];
    private bool m_onlyNavWithArrows = false;
    
    public RRControllerKeyboard()
    {
        
        // Every slot is cleared to None first so that only the seven keys bound below respond;
        // Escape, for example, answers eKey.Start.
        for( int i = 0; i < (int)RRInput.eKey.qty; ++i )
            m_arKeyCodeMap[ i ] = KeyCode.None;
        
        m_arKeyCodeMap[ (int)RRInput.eKey.MenuLeft ] = KeyCode.LeftArrow;
        m_arKeyCodeMap[ (int)RRInput.eKey.MenuRight ] = KeyCode.RightArrow;
        m_arKeyCodeMap[ (int)RRInput.eKey.MenuDown ] = KeyCode.DownArrow;
        m_arKeyCodeMap[ (int)RRInput.eKey.MenuUp ] = KeyCode.UpArrow;
        m_arKeyCodeMap[ (int)RRInput.eKey.Start ] = KeyCode.Escape;
        m_arKeyCodeMap[ (int)RRInput.eKey.Action4 ] = KeyCode.V;
        m_arKeyCodeMap[ (int)RRInput.eKey.Action5 ] = KeyCode.Space;
			
    }

    /// <summary>
    /// One event object is reused for every navigation callback, so each caller resets isDirty and
    /// controllerType before passing it by ref.
    /// </summary>
    eInputEvent evt = new eInputEvent();

    /// <summary>
    /// Write-only switch. When true, WASD is ignored for navigation and the Escape and Backspace
    /// callbacks are suppressed, while Return still fires OnOk.
    /// </summary>
    public bool OnlyNavWithArrows
    {
        set 
        {
            m_onlyNavWithArrows = value;
        }
    }

    public override string Name()
    {
        return this.Type().ToString();
    }

    public override bool IsAvailable()
    {
        return true;
    }

    public override bool IsUIDependant()
    {
        return false;
    }

    public override RRControllerBase.eControllerType Type()
    {
        return RRControllerBase.eControllerType.Keyboard;
    }

    public override bool GetKey( RRInput.eKey nKey )
    {
        if( m_arKeyCodeMap[ (int)nKey ] == KeyCode.None )
            return false;

        return Input.GetKey( m_arKeyCodeMap[ (int)nKey ] );
    }

    public override bool GetKeyUp( RRInput.eKey nKey )
    {
        if( m_arKeyCodeMap[ (int)nKey ] == KeyCode.None )
            return false;
            
        return Input.GetKeyUp( m_arKeyCodeMap[ (int)nKey ] );
    }

    /// <summary>
    /// Checks a fixed key list rather than m_arKeyCodeMap, so a key bound with BindAction counts as
    /// activity only if it is already listed here.
    /// </summary>
    public override bool HasKeyActivity()
    {
        if(m_onlyNavWithArrows)
        {
            return
               ( Input.GetKeyDown( KeyCode.LeftArrow ) ||
                Input.GetKeyDown( KeyCode.RightArrow) ||
                Input.GetKeyDown( KeyCode.UpArrow) ||
                Input.GetKeyDown( KeyCode.DownArrow) || 
                Input.GetKeyDown( KeyCode.V ) || 
                Input.GetKeyDown( KeyCode.Space ) || 
                Input.GetKeyDown( KeyCode.Return)|| 
                Input.GetKeyDown( KeyCode.Backspace)
                );//HasActivity
        }
        else
        {
            return
                ( Input.GetKeyDown( KeyCode.LeftArrow ) ||
                 Input.GetKeyDown( KeyCode.A ) ||

                 Input.GetKeyDown( KeyCode.RightArrow) ||
                 Input.GetKeyDown( KeyCode.D ) ||

                 Input.GetKeyDown( KeyCode.UpArrow) ||
                 Input.GetKeyDown( KeyCode.W ) ||

                 Input.GetKeyDown( KeyCode.DownArrow) ||
                 Input.GetKeyDown( KeyCode.S ) || 


                 Input.GetKeyDown( KeyCode.V ) || 
                 Input.GetKeyDown( KeyCode.Space ) || 
                 Input.GetKeyDown( KeyCode.Return )|| 
                 Input.GetKeyDown( KeyCode.Backspace)
                 );//HasActivity
        }
    }

    public override bool HasAxisActivity()
    {
        return false;
    }

    public override void Update()
    {

        // Runs only while the keyboard is RRInput's current controller, so keystrokes produce no
        // callbacks while another device is in use.
        if( RRInput.Instance == null || 
            RRInput.Instance.CurrentController == null ||
            RRInput.Instance.CurrentController.Type() != eControllerType.Keyboard ||
            !IsAvailable() )
            return;

        if ( Input.GetKeyUp(KeyCode.Escape) && !m_onlyNavWithArrows)
        {
            OnStart( Type() );
        }

        // Return wins over Backspace: if both are released in the same frame, only OnOk fires.
        if ( Input.GetKeyUp(KeyCode.Return) )
        {
			OnOk( Type() );
        }
		else if ( Input.GetKeyUp(KeyCode.Backspace) && !m_onlyNavWithArrows)
        {
			OnCancel( Type() );
        }

        
        // Each axis raises at most one event per frame. Left beats right and up beats down when
        // both are pressed together, but a horizontal and a vertical event can both fire.
        if( Input.GetKeyDown( KeyCode.LeftArrow ) ||
            (!m_onlyNavWithArrows && Input.GetKeyDown( KeyCode.A ) ) )
        {
            evt.isDirty = false;
			evt.controllerType = Type();
			OnNavigationChange( RRInput.eInputNavigation.Left , ref evt );
		}
        else if( Input.GetKeyDown( KeyCode.RightArrow ) ||
                (!m_onlyNavWithArrows && Input.GetKeyDown( KeyCode.D ) ) )
        {
            evt.isDirty = false;
			evt.controllerType = Type();
			OnNavigationChange( RRInput.eInputNavigation.Right , ref evt );
		}

        if( Input.GetKeyDown( KeyCode.UpArrow ) ||
            (!m_onlyNavWithArrows && Input.GetKeyDown( KeyCode.W ) ) )
        {
            evt.isDirty = false;
			evt.controllerType = Type();
			OnNavigationChange( RRInput.eInputNavigation.Up , ref evt );
		}
        else if( Input.GetKeyDown( KeyCode.DownArrow ) ||
                (!m_onlyNavWithArrows && Input.GetKeyDown( KeyCode.S ) )  )
        {
            evt.isDirty = false;
			evt.controllerType = Type();
			OnNavigationChange( RRInput.eInputNavigation.Down , ref evt );
        }
      
        // Called on every frame that passes the guard, whether or not a navigation event fired.
        this.ResetNavigationTimer();

    }

    /// <summary>
    /// Overwrites one slot of the key table; binding KeyCode.None turns that action off.
    /// </summary>
    public void BindAction( RRInput.eKey rrKey, KeyCode nKey )
    {
        m_arKeyCodeMap[ (int)rrKey ] = nKey;
    }

}
