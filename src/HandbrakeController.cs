/*
 * Turns a press on the HUD's e-brake button, by touch, mouse or controller, into brake input on
 * the player car and shows the pressed state on the button. Start finds the button, builds a
 * screen rect around it and removes its collider, so the rect test alone detects presses. Update
 * polls every unpaused frame and feeds updateBrake. HUDController adds this component and calls
 * updateRect through INSTANCE when the layout changes.
 */
using UnityEngine;

public class HandbrakeController : MonoBehaviour
{

	private const int FINGER_NONE = -1;
	
	public static HandbrakeController INSTANCE = null;

    private carController m_playerRef;
    private UIStateToggleBtn m_button;
    private bool m_isActive;
    private Rect m_buttonRect;

    /// <summary>
    /// The fingerId of the touch that started the current hold, so other fingers in the rect don't
    /// count.
    /// </summary>
    private int m_fingerIndex = FINGER_NONE;

    void Start()
    {
        INSTANCE = this;

        m_button = GameUtil.FindChildByName(gameObject, "EBRAKE").GetComponent<UIStateToggleBtn>();
        m_button.controlIsEnabled = false;
		// The rect uses twice the root's scale as its scale factors, centered on the button's
		// parent.
		m_buttonRect = GameUtil.CreateRectAroundUIShape(m_button.transform.parent.position, m_button.width, m_button.height, m_button.transform.root.localScale.x * 2, m_button.transform.root.localScale.y * 2);
        Destroy(m_button.gameObject.GetComponent<Collider>());
    }

    void OnEnable() {
    }

    private void OnDisable()
    {
    }

    private void OnScreenResize()
    {
        updateRect();
    }

    void Update()
    {
        if (GameController.GetInstance().GameCurrentState != GameState.GamePaused)
        {
            if (!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            // updateBrake is called only when the button was active at the start of the frame. The
            // first pressed frame just sets the flag, later frames brake, and the release frame
            // sends false once.
            if (m_isActive)
            {
                m_isActive = IsButtonPressed();
                m_playerRef.updateBrake(m_isActive);
            }
            else
            {
                m_isActive = IsButtonPressed();
            }

            UpdateGraphics();
        }
    }

    private void UpdateGraphics()
    {
        m_button.SetState(m_isActive ? 1 : 0);
    }

    /// <summary>
    /// On desktop, a held mouse button decides the result at once. For touches, the first touch in
    /// the rect claims the hold; while active, only the owning finger counts. If any controller is
    /// active, Action7 replaces the touch result entirely.
    /// </summary>
    private bool IsButtonPressed()
    {
        bool isPressed = false;

        if (Application.platform == RuntimePlatform.WindowsEditor || 
            Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer)
        {
            if (Input.GetMouseButton(0))
            {
                isPressed = m_buttonRect.Contains(Input.mousePosition);
                return isPressed;
            }
        }

		for(int i = 0; i < Input.touchCount; i++)
		{
			isPressed = m_buttonRect.Contains(Input.touches[i].position);
			if( isPressed )
			{
				// First time
				if( m_isActive == false )
				{
					m_fingerIndex = Input.touches[i].fingerId;
					break;
				}
				else
				{
					// Ignore this touch is not mine
					if(m_isActive && (m_fingerIndex != Input.touches[i].fingerId))
					{
						isPressed = false;
						continue;
					}
					else break;
				}
			}
		}

        if (RRInput.AnyActiveController())
        {
            isPressed = RRInput.Instance.GetKey(RRInput.eKey.Action7) ? true : false;
        }

        return isPressed;
    }
	
	/// <summary>
	/// Rebuilds the rect exactly as Start does, from the button's current position and size.
	/// </summary>
	public void updateRect()
	{
		m_buttonRect = GameUtil.CreateRectAroundUIShape(m_button.transform.parent.position, m_button.width, m_button.height, m_button.transform.root.localScale.x * 2, m_button.transform.root.localScale.y * 2);
	}

}
