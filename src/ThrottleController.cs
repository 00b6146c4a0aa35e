/*
 * Drives the player car from a vertical on-screen throttle bar and a reverse button. The State
 * setter swaps the per-frame handler (None, Acceleration, Reverse) and refreshes the graphics. The
 * throttle level comes from a touch's height inside the bar rectangle, 0 to 1, and a band above
 * the bar counts as full; the motor gets that level plus 0.2, capped at 1. Two visual styles
 * choose which pair of child objects is used, and the other pair is hidden. Gamepad activity hides
 * the controls, and a touch shows them again if accelerometer control is selected.
 */
using UnityEngine;

public class ThrottleController : MonoBehaviour
{
    private delegate void UpdateDel();
    private UpdateDel m_UpdateDel;

    const int FINGER_NONE = -1;
    /// <summary>
    /// The mouse has no fingerId, so this fixed id is stored when the mouse drives the throttle.
    /// </summary>
    const int MOUSE_FINGER_INDEX = 50;

    /// <summary>
    /// Horizontal multiplier for both hit rectangles, so touches beside the bar still count.
    /// </summary>
    const float m_throttleWidthMult = 2.5f;
    /// <summary>
    /// Floor added to the motor input: a norm of 0.1 sends 0.3, and 0.9 sends 1 after the cap.
    /// </summary>
    const float m_throttleMinVal = 0.2f;
    carController m_playerRef;
    UIProgressBar m_throttleBar;
    UIStateToggleBtn m_reverseButton;

    public static ThrottleController INSTANCE = null;
    eThrottleState m_state;
    /// <summary>
    /// The setter also calls UpdateGraphics, so the reverse button changes look immediately.
    /// </summary>
    eThrottleState State {
        get { return m_state; }
        set {
            m_state = value;
            switch (m_state) {
                case eThrottleState.None:         m_UpdateDel = UpdateNone;         break;
                case eThrottleState.Acceleration: m_UpdateDel = UpdateAcceleration; break;
                case eThrottleState.Reverse:      m_UpdateDel = UpdateReverse;      break;
            }
            UpdateGraphics();
        }
    }

    float m_throttleNorm;
    /// <summary>
    /// Previous frame's value; Update redraws the bar only when the throttle changes.
    /// </summary>
    float m_lastThrottleNorm;
    /// <summary>
    /// m_throttleRectAbove is a 100-unit strip above the bar where touches give full throttle.
    /// </summary>
    Rect m_throttleRect, m_throttleRectAbove, m_reverseRect;
    bool m_throttleActive;
    int m_fingerIndex = FINGER_NONE;

    void Start()
    {
        INSTANCE = this;

        // Must run before State is set, because the setter's UpdateGraphics uses m_reverseButton
        // and m_throttleBar.
        InitThrottleBar();
        State = eThrottleState.None;

        if (RRInput.AnyActiveController())
        {
            m_throttleActive = false;
            m_throttleBar.Hide(true);
            m_reverseButton.Hide(true);
        }
    }

    void UpdateGraphics()
    {
        m_reverseButton.SetState((m_state == eThrottleState.Reverse) ? 1 : 0);
        // Values above 0.8 count as full. The int cast cuts the bar into 15 steps. Style A: 0.5
        // gives 8.5, then 8, then 8/15 ≈ 0.53. Style B: 0.5 gives 7.5, then 7, then 7/15*0.87+0.17
        // ≈ 0.58. At full, A gives 16/15 ≈ 1.07 and B gives 1.04.
        if (m_throttleNorm > 0.0f)
        {
            float throttleVal = 0.0f;
            float normalizedVal = (m_throttleNorm > 0.8f) ? 1.0f : m_throttleNorm;
            if (GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_a)
            {
                throttleVal = normalizedVal * 15.0f + 1.0f;
                m_throttleBar.Value = (int)throttleVal / 15.0f;
            }
            else
            {
                throttleVal = normalizedVal * 15.0f;
                m_throttleBar.Value = ((int)throttleVal / 15.0f * 0.87f) + 0.17f;
            }

        }
        else
        {
            m_throttleBar.Value = 0.0f;
        }

    }

    void Update()
    {
        if (m_throttleActive && GameController.GetInstance().GameCurrentState != GameState.GamePaused)
        {
            // Rectangles are rebuilt before the handler runs, so hit tests use the current layout.
            updateRect();

            if (!m_playerRef && GameController.GetInstance())
            {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            if (m_UpdateDel != null)
            {
                m_UpdateDel();
            }

            if (m_lastThrottleNorm != m_throttleNorm)
            {
                UpdateGraphics();
            }
            m_lastThrottleNorm = m_throttleNorm;
        }
    }

    void UpdateNone()
    {
        // Reverse is checked first, so a reverse touch wins over the throttle.
        if (IsReversePressed())
        {
            State = eThrottleState.Reverse;
        }
        else
        {
            m_throttleNorm = Mathf.Clamp(GetThrottleNorm(), 0, 1);
            if (m_throttleNorm > 0.0f)
            {
                State = eThrottleState.Acceleration;
            }
        }
    }

    void UpdateAcceleration()
    {
        // The motor receives the norm from the last read before the new read; when the norm
        // becomes exactly 0, the finger is released, the motor gets 0 with the true flag, and the
        // state returns to None.
        m_playerRef.updateMotor(Mathf.Min(m_throttleNorm + m_throttleMinVal, 1), false);
        m_throttleNorm = GetThrottleNorm();
        if (m_throttleNorm == 0.0f)
        {
            m_fingerIndex = FINGER_NONE;
            m_playerRef.updateMotor(0.0f, true);
            State = eThrottleState.None;
        }
    
    }

    void UpdateReverse()
    {
        // Reverse speed is sent every frame; on the release frame a 0 with the true flag follows,
        // so the last command is 0.
        m_playerRef.updateReverseMotor(carBase.REVERSE_SPEED, false);
        if (!IsReversePressed())
        {
            m_fingerIndex = FINGER_NONE;
            m_playerRef.updateReverseMotor(0.0f, true);
            State = eThrottleState.None;
        }
    
    }

    /// <summary>
    /// Same scan as the pedal checks: the first in-rect touch in None claims the finger, and in
    /// Reverse only that finger counts.
    /// </summary>
    bool IsReversePressed() {
        bool isPressed = false;
        if ((Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
        {
            if (Input.GetMouseButton(0))
            {
                isPressed = m_reverseRect.Contains(Input.mousePosition);
                return isPressed;
            }
        }

        for (int i = 0; i < Input.touchCount; i++) {
            isPressed = m_reverseRect.Contains(Input.touches[i].position);
            if (isPressed) {
                if (m_state == eThrottleState.None) {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                } else if (m_state == eThrottleState.Reverse && m_fingerIndex != Input.touches[i].fingerId) {
                    isPressed = false;
                } else {
                    break;
                }
            }
        }
        return isPressed;
    }

    /// <summary>
    /// On the listed desktop platforms a held left button decides alone and stores
    /// MOUSE_FINGER_INDEX. For touches, the first with a positive norm claims the finger in None;
    /// in Acceleration other fingers are passed over and the scan continues. With no break, the
    /// result is that of the last touch.
    /// </summary>
    float GetThrottleNorm()
    {
        float throttleNorm = 0f;
        if ((Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
        {
            if (Input.GetMouseButton(0))
            {
                throttleNorm = ScreenPosToThrottleNorm(Input.mousePosition);
                m_fingerIndex = MOUSE_FINGER_INDEX;
                return throttleNorm;
            }
        }

        for (int i = 0; i < Input.touchCount; ++i)
        {
            throttleNorm = ScreenPosToThrottleNorm(Input.touches[i].position);
            if (throttleNorm > 0)
            {
                if (m_state == eThrottleState.None)
                {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                }
                else if (m_state == eThrottleState.Acceleration && m_fingerIndex != Input.touches[i].fingerId)
                {
                    m_throttleNorm = 0;
                }
                else { break; }
            }
        }
        return throttleNorm;
    }

    /// <summary>
    /// Example: rect y=100, height=200; a touch at y=150 gives 50/200 = 0.25. The strip above the
    /// bar gives 1, and anything else gives 0.
    /// </summary>
    float ScreenPosToThrottleNorm(Vector2 screenPos) {
        if (m_throttleRect.Contains(screenPos)) {
            return Mathf.Abs(screenPos.y - m_throttleRect.y) / m_throttleRect.height;
        } else if (m_throttleRectAbove.Contains(screenPos)) {
            return 1f;
        }
        return 0f;
    }

    public void OnGamePadOpen()
    {
        // m_throttleBar is null until InitThrottleBar runs, and OnEnable may bind these callbacks
        // first.
        if (m_throttleActive && m_throttleBar != null)
        {
            m_throttleActive = false;
            m_throttleBar.Hide(true);
            m_reverseButton.Hide(true);
        }
    }

    void OnGamePadClose()
    {
        // The throttle bar belongs to the accelerometer control type and is read at call time.
        bool throttleActive = (GAME_SETTINGS.ControlType == eControlType.accelerometer) ? true : false;
        if (throttleActive && m_throttleBar != null)
        {
            m_throttleActive = true;
            m_throttleBar.Hide(false);
            m_reverseButton.Hide(false);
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
        // Controls are hidden only when everHadActivity is false.
        if (everHadActivity) { return; }
        OnGamePadOpen();
    }

    protected virtual void OnTouch()
    {
        OnGamePadClose();
    }

    /// <summary>
    /// Public, so it can be run again to apply changed style or control settings. It hides the
    /// unused style's pair, shows the chosen pair per the setting, then builds rectangles and
    /// graphics for the chosen pair.
    /// </summary>
    public void InitThrottleBar()
    {
        m_throttleActive = (GAME_SETTINGS.ControlType == eControlType.accelerometer) ? true : false;
        string notSelectedThrottleBarName, notSelectedReverseBarName, selectedThrottleBarName, selectedReverseBarName;
        if (GAME_SETTINGS.ThrottleStyle == eThrottleStyle.style_a)
        {
            selectedThrottleBarName = "THROTTLEBAR_A";
            selectedReverseBarName = "THROTTLE_REVERSE_ARROW_A";
            notSelectedThrottleBarName = "THROTTLEBAR_B";
            notSelectedReverseBarName = "THROTTLE_REVERSE_ARROW_B";
        }
        else
        {
            selectedThrottleBarName = "THROTTLEBAR_B";
            selectedReverseBarName = "THROTTLE_REVERSE_ARROW_B";
            notSelectedThrottleBarName = "THROTTLEBAR_A";
            notSelectedReverseBarName = "THROTTLE_REVERSE_ARROW_A";
        }
        // The fields briefly hold the unused pair only so it can be hidden; they are then replaced
        // by the chosen pair.
        m_throttleBar = GameUtil.FindChildByName(gameObject, notSelectedThrottleBarName).GetComponent<UIProgressBar>();
        m_reverseButton = GameUtil.FindChildByName(gameObject, notSelectedReverseBarName).GetComponent<UIStateToggleBtn>();
        m_throttleBar.Hide(true);
        m_reverseButton.Hide(true);

        m_throttleBar = GameUtil.FindChildByName(gameObject, selectedThrottleBarName).GetComponent<UIProgressBar>();
        m_reverseButton = GameUtil.FindChildByName(gameObject, selectedReverseBarName).GetComponent<UIStateToggleBtn>();
        m_throttleBar.Hide(!m_throttleActive);
        m_reverseButton.Hide(!m_throttleActive);

        updateRect();
        UpdateGraphics();

        // An active controller overrides the setting, and the bar is hidden again.
        if (RRInput.AnyActiveController())
        {
            m_throttleActive = false;
        }
        m_throttleBar.Hide(!m_throttleActive);
    }

    public void updateRect()
    {
        // The reverse rectangle uses multipliers of 2.5 wide and 3 high around the button's
        // parent.
        m_reverseRect = GameUtil.CreateRectAroundUIShape(m_reverseButton.transform.parent.position, m_reverseButton.width, m_reverseButton.height, m_throttleWidthMult, 3f);

        m_throttleRect = GameUtil.CreateRectAroundUIShape(m_throttleBar.transform.parent.position, m_throttleBar.height, m_throttleBar.width, m_throttleWidthMult, 1.0f);

        // The strip shares the bar's x and width, starts at its top edge (y plus height) and is
        // 100 units tall.
        m_throttleRectAbove.x = m_throttleRect.x;
        m_throttleRectAbove.y = m_throttleRect.y + m_throttleRect.height;
        m_throttleRectAbove.width = m_throttleRect.width;
        m_throttleRectAbove.height = 100.0f;
    }
}
