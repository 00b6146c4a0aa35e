/*
 * Drives the player car's motor from two on-screen pedal buttons, gas and reverse, pressed by
 * touch or, in the macOS editor and player and the Windows editor, by the left mouse button. A
 * small state machine (None, Accel, Reverse) swaps the per-frame handler through a delegate. While
 * the pedals are active and the game is not paused, each frame runs the current handler, rebuilds
 * the hit rectangles and redraws both buttons. Gamepad activity reported by RRInput hides the
 * pedals, and a later touch shows them again if pedal control is selected.
 */
using UnityEngine;

public class PedalController : MonoBehaviour
{
    /// <summary>
    /// Per-state handler, assigned by the State setter, so Update calls one method instead of
    /// switching on the state every frame.
    /// </summary>
    private delegate void UpdateDel();
    private UpdateDel m_UpdateDel;

    /// <summary>
    /// Sentinel for "no finger tracked"; real Unity fingerIds are not negative.
    /// </summary>
    const int FINGER_NONE = -1;
    carController m_playerRef;
    UIStateToggleBtn m_gasPedal, m_reversePedal;
    /// <summary>
    /// fingerId of the touch that started the current press; only written while in None, by
    /// IsGasPressed or IsReversePressed.
    /// </summary>
    int m_fingerIndex = FINGER_NONE;

    public static PedalController INSTANCE = null;
    ePedalState m_state;
    /// <summary>
    /// Write-only; assigning also installs the matching handler, while the press checks and
    /// UpdateGraphics read m_state directly.
    /// </summary>
    ePedalState State {
        set {
            m_state = value;
            switch (m_state) {
                case ePedalState.None: m_UpdateDel = UpdateNone; break;
                case ePedalState.Accel: m_UpdateDel = UpdateAccel; break;
                case ePedalState.Reverse: m_UpdateDel = UpdateReverse; break;
            }
        }
    }
    /// <summary>
    /// Gates all of Update; false when the control type is not pedal or a controller is active.
    /// </summary>
    bool m_pedalActive;
    /// <summary>
    /// Screen-space hit areas tested against touch and mouse positions, rebuilt every active frame.
    /// </summary>
    Rect m_gasRect, m_reverseRect;

    void Start()
    {
        INSTANCE = this;
        // Installs UpdateNone as the first handler.
        State = ePedalState.None;

        m_gasPedal = GameUtil.FindChildByName(gameObject, "GASPEDAL").GetComponent<UIStateToggleBtn>();
        // The buttons' own input stays off; presses are read here from Input against the
        // rectangles, and the buttons only show state.
        m_gasPedal.controlIsEnabled = false;
        m_reversePedal = GameUtil.FindChildByName(gameObject, "GASPEDAL_REVERSE_ARROW").GetComponent<UIStateToggleBtn>();
        m_reversePedal.controlIsEnabled = false;

        // Must follow the lookups above, since InitPedal and updateRect use both buttons.
        InitPedal();
        updateRect();
    }

    void Update() {
        if (m_pedalActive && GameController.GetInstance().GameCurrentState != GameState.GamePaused) {
            // The player is fetched lazily and retried each frame until GetPlayer returns one.
            if (!m_playerRef && GameController.GetInstance()) {
                m_playerRef = GameController.GetInstance().GetPlayer();
            }

            if (m_UpdateDel != null) {
                m_UpdateDel();
            }

            updateRect();
            UpdateGraphics();
        }
    }

    /// <summary>
    /// Gas is checked first, so touching both pedals at once selects Accel. The check that succeeds
    /// also records the finger.
    /// </summary>
    void UpdateNone() {
        if (IsGasPressed()) {
            State = ePedalState.Accel;
        } else if (IsReversePressed()) {
            State = ePedalState.Reverse;
        }
    }

    /// <summary>
    /// Full throttle (1.0) every frame the press holds; on release a single 0 with the true flag is
    /// sent and the state returns to None. m_fingerIndex is not cleared; the next press in None
    /// overwrites it.
    /// </summary>
    void UpdateAccel() {
        if (IsGasPressed()) {
            m_playerRef.updateMotor(1.0f, false);
        } else {
            m_playerRef.updateMotor(0.0f, true);
            State = ePedalState.None;
        }
    }

    void UpdateReverse() {
        if (IsReversePressed()) {
            m_playerRef.updateReverseMotor(carBase.REVERSE_SPEED, false);
        } else {
            m_playerRef.updateReverseMotor(0.0f, true);
            State = ePedalState.None;
        }
    }

    void UpdateGraphics() {
        // Frame 1 shows the pressed look, 0 the idle one.
        m_gasPedal.SetState((m_state == ePedalState.Accel) ? 1 : 0);
        m_reversePedal.SetState((m_state == ePedalState.Reverse) ? 1 : 0);
    }

    /// <summary>
    /// On the listed desktop platforms a held left button decides alone, from the mouse position.
    /// In the touch loop, while in None the first touch inside the rect claims m_fingerIndex; while
    /// in Accel a different finger inside the rect reads as false and the scan continues. Example:
    /// finger 3 holds gas and finger 5 also lands on it; finger 5 gives false, finger 3 gives true
    /// and breaks. With no break the result is that of the last touch.
    /// </summary>
    bool IsGasPressed() {
        bool isPressed = false;
        if ((Application.platform == RuntimePlatform.OSXEditor) || (Application.platform == RuntimePlatform.OSXPlayer) || (Application.platform == RuntimePlatform.WindowsEditor))
        {
            if (Input.GetMouseButton(0))
            {
                isPressed = m_gasRect.Contains(Input.mousePosition);
                return isPressed;
            }
        }

        for (int i = 0; i < Input.touchCount; i++) {
            isPressed = m_gasRect.Contains(Input.touches[i].position);
            if (isPressed) {
                if (m_state == ePedalState.None) {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                } else if (m_state == ePedalState.Accel && m_fingerIndex != Input.touches[i].fingerId) {
                    isPressed = false;
                } else {
                    break;
                }
            }
        }
        return isPressed;
    }

    /// <summary>
    /// Same logic as IsGasPressed, using the reverse rect and the Reverse state.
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
                if (m_state == ePedalState.None) {
                    m_fingerIndex = Input.touches[i].fingerId;
                    break;
                } else if (m_state == ePedalState.Reverse && m_fingerIndex != Input.touches[i].fingerId) {
                    isPressed = false;
                } else {
                    break;
                }
            }
        }
        return isPressed;
    }

     /* On controller input methods  */
    void OnEnable()
    {
        // Listeners are bound only if RRInput exists when this component is enabled.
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
        // Pedals are hidden only when everHadActivity is false.
        if (everHadActivity) { return; }

        OnGamePadOpen();
    }

    protected virtual void OnTouch()
    {
        OnGamePadClose();
    }

    void OnGamePadOpen()
    {
        // m_gasPedal is null until Start runs; OnEnable can bind these callbacks earlier.
        if (m_pedalActive && m_gasPedal != null)
        {
            m_pedalActive = false;
            m_gasPedal.Hide(true);
            m_reversePedal.Hide(true);
        }
    }

    void OnGamePadClose()
    {
        // The setting is read at call time, so a changed control type applies on the next touch.
        bool pedalActive = (GAME_SETTINGS.ControlType == eControlType.pedal) ? true : false;
        if (pedalActive && m_gasPedal != null)
        {
            m_pedalActive = true;
            m_gasPedal.Hide(false);
            m_reversePedal.Hide(false);
        }
    }

    public void InitPedal()
    {
        // An active controller overrides the pedal setting and keeps the pedals hidden.
        m_pedalActive = (GAME_SETTINGS.ControlType == eControlType.pedal) ? true : false;

        if (RRInput.AnyActiveController())
        {
            m_pedalActive = false;
        }

        m_gasPedal.Hide(!m_pedalActive);
        m_reversePedal.Hide(!m_pedalActive);
    }

    public void updateRect()
    {
        // Rectangles are centered on each button's parent, with multipliers of 1.3 wide and 2.0
        // high times the root scale, so a larger area than the drawn button counts as a press.
        m_gasRect = GameUtil.CreateRectAroundUIShape(m_gasPedal.transform.parent.position, m_gasPedal.width, m_gasPedal.height, 1.3f * m_gasPedal.transform.root.localScale.x, 2.00f * m_gasPedal.transform.root.localScale.y);
        m_reverseRect = GameUtil.CreateRectAroundUIShape(m_reversePedal.transform.parent.position, m_reversePedal.width, m_reversePedal.height, 1.3f * m_reversePedal.transform.root.localScale.x, 2.00f * m_reversePedal.transform.root.localScale.y);
    }
}
