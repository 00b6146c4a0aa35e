/*
 * Animates one HUD text through four states: hidden, sliding in from the left, shown, and fading
 * out. Callers set State, whose setter runs the matching Init method before storing the new state,
 * and call Update each frame to advance the current state's animation. The hidden position depends
 * on the static s_maxWidth, the widest text of any slider built so far. When QUALITY_SPECS reports
 * no sliding effect, states switch by hiding and showing the text instead.
 */
using UnityEngine;

public class ComboSlider
{
    public enum eState
    {
        None = 0,
        SlidingIn,
        Active,
        Fade,
        qty
    };
	
    /// <summary>
    /// Hidden texts sit two widths of the widest text left of their rest position; slide and fade
    /// each last 0.2 unscaled seconds.
    /// </summary>
    private const float c_leftOffsetMult    = 2.0f;     // In units of width
    private const float c_slideInTime       = 0.2f;
    private const float c_fadeTime          = 0.2f;

    private static float s_maxWidth         = 0;

    /// <summary>
    /// Written and compared by ComboController to decide which bonus label shows.
    /// </summary>
    public float LastActiveInit             = 0.0f;
    public float LastActiveTime             = 0.0f;

    private eState     m_state;
    private SpriteText m_text;
    private Vector3    m_initPosition;
    private float      m_timeCnt;

    public eState State
    {
        get
        {
            return (m_state);
        }

        set
        {
            // Init methods run while m_state still holds the old state, which InitSlidingIn and
            // InitFade check.
            switch(value)
            {
                case eState.None:
                    InitNone();
                    break;
                case eState.SlidingIn:
                    InitSlidingIn();
                    break;
                case eState.Active:
                    InitActive();
                    break;
                case eState.Fade:
                    InitFade();
                    break;
                default:
                    break;
            }
            m_state = value;
        }
    }

    public ComboSlider(SpriteText text)
    {
        m_text   = text;
        // The text's position when the slider is built is its rest position.
        m_initPosition = m_text.transform.position;
        s_maxWidth = Mathf.Max(s_maxWidth, m_text.TotalWidth);
    }

    /// <summary>
    /// A sliding-in text goes through Active first, so it snaps to its rest position and InitFade
    /// sees the expected state; None and Fade are left alone.
    /// </summary>
    public void ForceClear()
    {
        switch(m_state)
        {
            case eState.Active:
                State = eState.Fade;
                break;
            case eState.SlidingIn:
                State = eState.Active;
                State = eState.Fade;
                break;
            default:
            break;
        }
    }

    public void Update()
    {
        switch(m_state)
        {
            case eState.None:
                UpdateNone();
                break;
            case eState.SlidingIn:
                UpdateSlidingIn();
                break;
            case eState.Active:
                UpdateActive();
                break;
            case eState.Fade:
                UpdateFade();
                break;
            default:
                break;
        }
    }

    private void OnScreenResize()
    {
        UpdateNone();
    }

    /// <summary>
    /// Example: s_maxWidth 3 puts the hidden text 6 units left of rest. The width is read at call
    /// time, so it uses the widest text built so far.
    /// </summary>
    private Vector3 GetNonePosition()
    {
        return (m_initPosition - new Vector3(s_maxWidth * c_leftOffsetMult, 0f, 0f) );
    }

    private void InitNone()
    {
        if(QUALITY_SPECS.HasHUDBonusSlidingEffect())
        {
            m_text.transform.position = GetNonePosition();
            m_text.SetColor(Color.white);
        }
        else
        {
            m_text.Hide(true);
        }
    }

    private void UpdateNone()
    {
    }

    private void InitSlidingIn()
    {
        if(m_state != eState.None)
        {
            Debug.LogWarning("How can it slide without being none?");
        }

        m_timeCnt      = 0;
    }

    /// <summary>
    /// Time.deltaTime is scaled, so dividing by c_slideInTime times the scale keeps the slide near
    /// 0.2 real seconds. mr runs from 0 to 1 between the hidden and rest positions, halfway at 0.1
    /// seconds with time scale 1. At time scale 0, or without the effect, it jumps straight to
    /// Active.
    /// </summary>
    private void UpdateSlidingIn()
    {
        if( QUALITY_SPECS.HasHUDBonusSlidingEffect() && !Mathf.Approximately(Time.timeScale, 0.0f) )
        {
            m_timeCnt += Time.deltaTime;
            float mr = m_timeCnt / (c_slideInTime * Time.timeScale);
            if(mr >= 1)
            {
                State = eState.Active;
            }
            else
            {
                m_text.transform.position = (1 - mr) * GetNonePosition() + m_initPosition * mr;
            }
        }
        else
        {
            State = eState.Active;
        }
    }

    private void InitActive()
    {
        if(QUALITY_SPECS.HasHUDBonusSlidingEffect())
        {
            m_text.SetColor(Color.white);
            m_text.transform.position = m_initPosition;
        }
        else
        {
            m_text.Hide(false);
        }
    }

    private void UpdateActive()
    {
    }

    private void InitFade()
    {
        if(m_state != eState.Active)
        {
            Debug.LogWarning("How can it fade without being active?");
        }

        m_timeCnt      = 0;
    }

    /// <summary>
    /// Alpha falls from 1 to 0 over c_fadeTime in the same way; at the end, State None moves the
    /// text to its hidden position and restores full white.
    /// </summary>
    private void UpdateFade()
    {
        if( QUALITY_SPECS.HasHUDBonusSlidingEffect() && !Mathf.Approximately(Time.timeScale, 0.0f) )
        {
            m_timeCnt += Time.deltaTime;
            float mr = m_timeCnt / (c_fadeTime * Time.timeScale);
            if(mr >= 1)
            {
                m_text.SetColor(new Color(1f, 1f, 1f, 0f) );
                State = eState.None;
            }
            else
            {
                m_text.SetColor( new Color(1f, 1f, 1f, 1 - mr) );
            }
        }
        else
        {
            m_text.Hide(true);
            State = eState.None;
        }
    }
}
