/*
 * Turns a car's drifting into points and drives the drift HUD. Update runs each frame: it reads
 * the car's slide speed, speed, angle and zone flag, builds a multiplier from three bonuses and
 * adds distance-based points to a running combo sum. A combo ends once the car has not drifted for
 * MAX_NO_DRIFT_TIME. Its sum is then banked into the totals and statistics through CalcBonuses and
 * OnDriftPoints, and Reset clears the per-combo state. Collision, off-track and wrong-way events
 * discard the combo and hold scoring during a penalty. The bonus mask written by the Update* bonus
 * methods is read by the slider methods, which animate bonus labels and the multiplier through
 * ComboSlider.
 */
using UnityEngine;

public class ComboController
{
    /// <summary>
    /// Values are bit positions in m_currentBonuses and indexes into the text, slider and name
    /// arrays; qty is the count and sizes those arrays.
    /// </summary>
    public enum eBonusType
    {
        Speed = 0, // b 1
        Style = 1, // b 10
        Zone  = 2, // b 100
        qty
    };
    private enum eBonusTypeBit
    {
        Speed = 0x1, // b 1
        Style = 0x2, // b 10
        Zone  = 0x4  // b 100
    };
    /// <summary>
    /// Label stage for the current combo, advanced only by ShowCurrentCombo: None until the first
    /// drift frame, Drift while sliding one way, DriftCombo after the slide direction has flipped;
    /// Reset returns it to None.
    /// </summary>
    private enum eComboState
    {
        None = 0,
        Drift,
        DriftCombo,
        qty
    };

    /// <summary>
    /// Speed bonus ramp: at doubled car speed 60 the extra points per distance unit are 0, rising
    /// linearly to 12 at 90 and above (see GetSpeedBonus).
    /// </summary>
    private const float SPEED_BONUS_MINSPEED    = 60.0f;
    private const float SPEED_BONUS_MINBONUS    = 0.0f;
    private const float SPEED_BONUS_MAXSPEED    = 90.0f;
    private const float SPEED_BONUS_MAXBONUS    = 12.0f;

    /// <summary>
    /// Caps on the banked total and on a single combo's running sum.
    /// </summary>
    private const int   MAX_TOTAL_POINTS        = 999999999;
    private const float MAX_DRIFT_POINTS        = 9999999;
    private const float POINTS_PER_DISTANCE     = 22.0f;
    /// <summary>
    /// Multiplied by Time.timeScale wherever it is compared with Time.time, so the grace delay
    /// before a label fades stays about one real second during slow motion.
    /// </summary>
    private const float LAST_NO_BONUS_TIME_DELAY= 1.0f;

    // Bonus Speed
    private const float DRIFT_CUTOFF            = 9.0f;
    /// <summary>
    /// Speed multiplier: doubled speed above 65 gives 1, plus one per further 5 units, capped at
    /// 10.
    /// </summary>
    private const float SPEED_MIN               = 65.0f;
    private const float SPEED_DIVIDER           = 5.0f;
    private const int   SPEED_MAX_MULT          = 10;

    // Bonus Zone
    private const float ZONE_TIME_PER_MULT      = 0.5f;
    /// <summary>
    /// Zone multiplier grows by one every 0.5 unscaled seconds spent in a bonus zone, up to 4.
    /// </summary>
    private const int   ZONE_MAX_MULT           = 4;

    // Bonus Style
    private const int   ANGLE_MIN               = 17;
    /// <summary>
    /// Style multiplier: an angle above 17 gives 1, plus one per further 15, up to 5.
    /// </summary>
    private const int   ANGLE_DIVIDER           = 15;
    private const int   ANGLE_MAX_MULT          = 5;

    /// <summary>
    /// How long, scaled like the grace delay, the car may stop drifting before the combo is banked;
    /// drifting again sooner continues the same combo.
    /// </summary>
    private const float MAX_NO_DRIFT_TIME       = 0.9f;

    private eComboState  m_comboState          = eComboState.None;
    /// <summary>
    /// Overwritten in the constructor from QUALITY_SPECS; minimum interval between score text
    /// refreshes.
    /// </summary>
    private float        m_comboRefreshTime    = 0.25f;  // In seconds
    private float        m_lastComboRefreshTime= 0.0f;
    /// <summary>
    /// Last value written to m_txtMultiplier, so the text is rebuilt only when the multiplier
    /// changes.
    /// </summary>
    private int          m_lastMultiplicator   = 0;
    /// <summary>
    /// Index of the bonus label that most recently started sliding in; only that label gets the
    /// grace delay before fading.
    /// </summary>
    private int          m_lastActiveBonusIdx  = 0;

    /// <summary>
    /// Both grace timers hold a Time.time start and use 0.0 to mean no delay is running.
    /// </summary>
    private float        m_lastNoBonusTimeBonus= 0.0f;  // When did the last bonus happen and suddenly stop
    private float        m_lastNoBonusTimeMult = 0.0f;

    /// <summary>
    /// Absolute Time.time when the current penalty ends; 0 means no penalty, and HidePenalty is
    /// what sets it back to 0.
    /// </summary>
    private float        m_penaltyTimer        = 0;

    private GameObject   m_imgTireMark;
    private SpriteText   m_txtDrift;
    private SpriteText   m_txtPenalty;

    private SpriteText   m_txtCurrentScore;
    private SpriteText   m_txtCurrentScoreText;
    private SpriteText   m_txtTotalScore;

    private SpriteText   m_txtMultiplier;
    private SpriteText   m_txtMultiplierString;
    private ComboSlider  m_csMultiplier;
    private ComboSlider  m_csMultiplierString;

    /// <summary>
    /// Both arrays are indexed by eBonusType.
    /// </summary>
    private SpriteText[] m_arBonusTexts =           new SpriteText[(int) eBonusType.qty];
    private ComboSlider[]m_arComboSliders = new ComboSlider[(int)eBonusType.qty];

    private long         m_totalPoints          = 0;
    private Vector3      m_lastPostion          = Vector3.zero;
    private carController m_car                = null;

    /// <summary>
    /// Bit mask of active bonuses, one bit per eBonusType. It is recomputed only on drifting
    /// frames, and m_lastBonuses holds the previous drifting frame's mask.
    /// </summary>
    private int          m_currentBonuses       = 0;
    private int          m_lastBonuses          = 0;
    private int          m_currentMult          = 0;
    private float        m_currentComboSum      = 0;
    /// <summary>
    /// Time.time values where 0.0 means unset. The start is kept over short breaks in drifting, so
    /// a combo's length runs from its first drift frame.
    /// </summary>
    private float        m_driftStartTime       = 0.0f;
    private float        m_driftStopTime        = 0.0f;
    private float        m_zoneStartTime        = 0.0f;

    /// <summary>
    /// Sign of the car's slide at the start or last flip of this combo; 0 means no drift seen since
    /// Reset.
    /// </summary>
    private float        m_lastSlideSign        = 0f;
    private bool         m_isDriftCombo         = false;

    private bool         m_isWrongWay           = false;

    /// <summary>
    /// Run statistics; Reset leaves them alone.
    /// </summary>
    private long         m_bestCombo            = 0L;
    private float        m_longestDrift         = 0.0f; // In seconds
    private float        m_totalDrift           = 0.0f; // In seconds

    /// <summary>
    /// Parallel to eBonusType: HUD child names and the keys passed to Language.Get for each bonus
    /// label.
    /// </summary>
    private static string[] c_arBonusTextNames =  new string[] { "HUD_SPEEDBONUS", "HUD_STYLEBONUS", "HUD_ZONEBONUS" };
    private static string[] c_arBonusKeyNames =   new string[] { "SpeedBonus", "AngleBonus", "ZoneBonus" };

    public long TotalPoints
    {
        get { return (m_totalPoints); }
        // Clamps only from above, to MAX_TOTAL_POINTS.
        set { m_totalPoints = (long) Mathf.Min( (float) value, (float)MAX_TOTAL_POINTS ); }

    }
    public int CurrentMult  { get { return m_currentMult; } }
    public long BestCombo   { get { return m_bestCombo; } }
    public float LongestDrift  { get { return m_longestDrift; } }
    public float TotalDrift  { get { return m_totalDrift; } }

    public carController Car  { set { m_car = value; } }

    public SpriteText TxtDrift { get { return (m_txtDrift); } }
    public GameObject ImgTireMark { get { return (m_imgTireMark); } }

    /// <summary>
    /// prefabGO must contain the named HUD children that InitUIElements looks up. The car is
    /// assigned afterwards through Car, and Update does nothing until it is.
    /// </summary>
    public ComboController( GameObject prefabGO )
    {
        m_totalPoints = 0;
        m_currentBonuses = 0;
        m_lastBonuses = 0;
        m_currentMult = 0;

        m_comboRefreshTime = QUALITY_SPECS.GetCurrentComboRefreshTime();
        InitUIElements(prefabGO);
    }

    public void UpdateEnd()
    {
        // Needs to be in a separate function to allow update every frame as Update()
        // is skipped when we are in a valid slowmotion event.
        UpdateMultiplicators();
        UpdateComboSliders();
    }

    public void Update()
    {
        // Paused or no car yet: no scoring, no HUD update and no position tracking.
        if ( Time.timeScale == 0 || !m_car)
            return;

        // && binds before ||, so this holds while a penalty deadline is still ahead or whenever
        // the car is going the wrong way. Scoring is frozen but the HUD keeps animating, and the
        // position is recorded so the first scoring frame afterwards does not count distance
        // covered during the penalty.
        if( m_penaltyTimer != 0 && Time.time < m_penaltyTimer || m_isWrongWay )
        {
            UpdateMultiplicators();
            UpdateComboSliders();
            m_lastPostion = m_car.transform.position;
            return;
        }
        else if( m_penaltyTimer > 0 && m_car )
        {
            m_txtCurrentScore.Hide(true);
            m_txtCurrentScoreText.Hide(true);
            HidePenalty();
        }

        // Non-drifting frames leave the multiplier at 0; drifting frames start it at 1 and the
        // Update* methods add each active bonus.
        m_currentMult = 0; 

        // Update the drift state
        if ( IsDrifting() )
        {
            // The first drift frame since Reset records the slide direction; a later sign change
            // marks the combo as switching sides, which ShowCurrentCombo shows as a combo.
            if (m_lastSlideSign == 0)
            {
                m_isDriftCombo = false;
                m_lastSlideSign = m_car.SlideSign;
            }
            else 
            {
                if(m_car.SlideSign != m_lastSlideSign)
                {
                    m_isDriftCombo = true;
                    m_lastSlideSign = m_car.SlideSign;
                }
            }

            m_currentMult = 1;
            // Only the first drift frame sets the start; zeroing the stop time lets a drift
            // resumed within MAX_NO_DRIFT_TIME continue the same combo.
            if(m_driftStartTime == 0.0f)
            {
                m_driftStartTime = Time.time;
            }
            m_driftStopTime = 0.0f;
            // Snapshot taken before the bonus updates so WasBonusActive reports the previous
            // drifting frame. Example: doubled speed 80 gives 4, angle 50 gives 3, and 1.2 seconds
            // in a zone at time scale 1 gives 3, so m_currentMult = 1 + 4 + 3 + 3 = 11.
            m_lastBonuses = m_currentBonuses;
            UpdateStyle();
            UpdateSpeed();
            UpdateZone();

            float speedBonus = GetSpeedBonus();

            if(CHEATS.s_superPoints)
            {
                // Same formula as the normal path but with 1000 in place of POINTS_PER_DISTANCE.
                m_currentComboSum +=  m_currentMult * ( (1000.0f + speedBonus) * Vector3.Distance(m_lastPostion, m_car.transform.position));
            }
            else
            {
                // The points for this frame are distance travelled since last frame times 22 plus
                // the speed bonus, times the multiplier. m_lastPostion must be the previous frame's
                // position.
                m_currentComboSum +=  m_currentMult * ( (POINTS_PER_DISTANCE + speedBonus) * Vector3.Distance(m_lastPostion, m_car.transform.position));
            }

            // Example: multiplier 11, speed bonus 8 and 0.5 units moved add 11 × 30 × 0.5 = 165;
            // the running sum is then capped at MAX_DRIFT_POINTS.
            m_currentComboSum = Mathf.Min(m_currentComboSum, MAX_DRIFT_POINTS);
                

            // Not forced, so the score text refreshes at most once per m_comboRefreshTime.
            ShowCurrentCombo(false);
        }
        else if( m_currentComboSum != 0 && m_driftStopTime == 0 ) // Just out of the drift
        {
            m_driftStopTime = Time.time;
            ShowCurrentCombo(true);
        }
        else if( m_currentComboSum != 0 && ( ( Time.time - m_driftStopTime ) > MAX_NO_DRIFT_TIME * Time.timeScale ) )
        {
            HideCurrentCombo();
            HideCurrentScore();
            CalcBonuses(false);

            OnDriftPoints();
            Reset();
        }

        // Multipliers
        UpdateMultiplicators();
        UpdateComboSliders();

        // Recorded on every frame, drifting or not, so the distance above always spans a single
        // frame.
        m_lastPostion = m_car.transform.position;
    }

    /// <summary>
    /// Passes the rounded combo sum to the car and shows m_totalPoints as it stands, which includes
    /// this combo only once CalcBonuses has run.
    /// </summary>
    public void OnDriftPoints()
    {
        m_car.OnDriftPoints(Mathf.RoundToInt(m_currentComboSum));
        m_txtTotalScore.Text = m_totalPoints.ToString();
    }

    /// <summary>
    /// Adds the current combo to the statistics and the total. Drift lengths are scaled time
    /// divided by the current Time.timeScale, so at time scale 0.5 a stop 1.5 after the start
    /// counts as 3. Returning while paused also keeps these divisions defined.
    /// </summary>
    public void CalcBonuses(bool isGameFinish)
    {
        if (Mathf.Approximately(Time.timeScale, 0f))
            return;

        // At game end the drift has not stopped yet, so its length is taken up to now.
        if ( isGameFinish )
            m_driftStopTime = Time.time;

        m_longestDrift   = Mathf.Max( m_longestDrift, ( m_driftStopTime - m_driftStartTime ) / Time.timeScale );
        // The best combo is rounded the same way as the amount added to the total.
        m_bestCombo      = (long) Mathf.Max( (float)m_bestCombo, (float)((long) Mathf.RoundToInt(m_currentComboSum)) );
        m_totalDrift    += ( m_driftStopTime - m_driftStartTime ) / Time.timeScale;

        m_totalPoints += Mathf.RoundToInt(m_currentComboSum);
        m_totalPoints = Mathf.Min( (int)m_totalPoints, MAX_TOTAL_POINTS );
    }

    /// <summary>
    /// Clears only per-combo state; totals, statistics, the penalty timer and the wrong-way flag
    /// survive it.
    /// </summary>
    public void Reset()
    {
        m_lastNoBonusTimeBonus = 0.0f; // No penality the first time
        m_lastNoBonusTimeMult  = 0.0f;
        m_lastSlideSign        = 0f;
        m_isDriftCombo         = false;

        m_comboState = eComboState.None;
        m_lastComboRefreshTime = 0.0f;
        m_lastMultiplicator = 0;

        m_currentBonuses = 0;
        m_lastBonuses = 0;
        m_currentMult = 0;
        m_currentComboSum = 0.0f;
        m_driftStartTime = 0.0f;
        m_driftStopTime = 0.0f;
    }

    /// <summary>
    /// Bit test on the mask saved before this drifting frame's bonus updates; 1 &lt;&lt; bonus
    /// gives 1, 2 and 4 for Speed, Style and Zone.
    /// </summary>
    public bool WasBonusActive(eBonusType bonus)
    {
        return ( (m_lastBonuses & (1 << (int)bonus)) != 0);

    }

    public bool IsBonusActive(eBonusType bonus)
    {
        return ( (m_currentBonuses & (1 << (int)bonus)) != 0);
    }

    /// <summary>
    /// Acts only while a combo is running. Reset drops the sum before it is banked, and a penalty
    /// runs for CONST.OFFTRACK_DELAY scaled by the time scale. The score text stays visible until
    /// Update clears it when the penalty ends.
    /// </summary>
    public void OnCollision()
    {
        if( m_currentComboSum > 0 )
        {
            Reset();
            HideCurrentCombo();
            m_penaltyTimer = Time.time + CONST.OFFTRACK_DELAY * Time.timeScale;
            m_txtPenalty.Text = Language.Get("points_lost");
            m_txtPenalty.Hide(false);
            m_txtDrift.Hide(true);
            m_imgTireMark.active = false;
        }
    }

    /// <summary>
    /// Ignored on parking tracks. Setting or clearing the flag both discard the combo, and while
    /// the flag is set Update does no scoring.
    /// </summary>
    public void OnWrongWay(bool isActive)
    {
        if(CONST.TRACK_TYPE == eTrack.parking)
        {
            return;
        }

        Reset();
        m_isWrongWay = isActive;

        if( m_isWrongWay )
        {
            m_txtPenalty.Text = Language.Get("wrong_way");
            m_txtPenalty.Hide(false);
            HideCurrentScore();
            HideCurrentCombo();
        }
        else
        {
            HidePenalty();
        }
    }

    /// <summary>
    /// Unlike OnCollision, starts the penalty even when no combo is running.
    /// </summary>
    public void OnOffTrack()
    {
        Reset();
        HideCurrentScore();
        HideCurrentCombo();
        m_penaltyTimer = Time.time + CONST.OFFTRACK_DELAY * Time.timeScale;
        m_txtPenalty.Text = Language.Get("off_track");
        m_txtPenalty.Hide(false);
    }

    /// <summary>
    /// Discards a running combo without banking it and shows the time-up message.
    /// </summary>
    public void OnTimeUp()
    {
        Reset();
        HideCurrentScore();
        HideCurrentCombo();
        HidePenalty();
        m_txtDrift.Text   = Language.Get("TIME_UP");
        m_txtDrift.Hide(false);
    }

    /// <summary>
    /// A running combo is banked with isGameFinish set, so its length ends now. When
    /// CHEATS.s_superPoints is set, the total is then replaced by 10000000.
    /// </summary>
    public void OnGameFinished()
    {
        if(m_currentComboSum != 0) // In the middle of drifting
        {
            CalcBonuses(true);
            OnDriftPoints();
        }

        if( CHEATS.s_superPoints )
        {
            m_totalPoints = 10000000;
        }
        Reset();

        HideCurrentScore();
        HideCurrentCombo();
        HidePenalty();
        m_txtDrift.Text   = Language.Get("GAME_FINISHED");
        m_txtDrift.Hide(false);
    }

    /// <summary>
    /// Same placement as in InitUIElements: the multiplier value starts 0.2 units past the scaled
    /// width of its label.
    /// </summary>
    private void OnScreenResize()
    {
        if ( m_txtMultiplier && m_txtMultiplier.transform && m_txtMultiplierString )
        {
            // Update the multiplier position as it is in run-time mode
            m_txtMultiplier.transform.position = 
            new Vector3( m_txtMultiplierString.transform.position.x + m_txtMultiplierString.TotalWidth * CONST.WIDTH_RATIO + 0.2f,
                        m_txtMultiplier.transform.position.y,
                        m_txtMultiplier.transform.position.z );
        }
    }

    /// <summary>
    /// Looks up HUD children by name, finding the bonus texts in eBonusType order. Each ComboSlider
    /// stores its text's position when built, so the multiplier text is moved before its slider is
    /// created. Setting State to None sends each slider to its hidden pose.
    /// </summary>
    private void InitUIElements(GameObject hudTextsGO)
    {
        for (int i = 0; i < (int)eBonusType.qty; i++)
        {
            m_arBonusTexts[i] = (SpriteText)GameUtil.FindChildByName(hudTextsGO, c_arBonusTextNames[i]).GetComponent("SpriteText");
            m_arBonusTexts[i].Text = Language.Get(c_arBonusKeyNames[i]);

            m_arComboSliders[i] = new ComboSlider(m_arBonusTexts[i]);
            m_arComboSliders[i].State = ComboSlider.eState.None;
        }

        m_txtDrift = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "HUD_MESSAGESDRIFT").GetComponent("SpriteText");
        m_txtPenalty = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "HUD_MESSAGESRED").GetComponent("SpriteText");

        m_txtMultiplier = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_MULTIPLIER").GetComponent("SpriteText");
        m_txtMultiplierString = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_MULTIPLIERTEXT").GetComponent("SpriteText");
        m_txtCurrentScore = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_CURRENT_SCORE").GetComponent("SpriteText");
        m_txtCurrentScoreText = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_CURRENT_SCORE_PTS").GetComponent("SpriteText");

        m_txtTotalScore   = (SpriteText)GameUtil.FindChildByName(hudTextsGO, "TEXT_TOTAL_SCORE").GetComponent("SpriteText");
        m_txtTotalScore.Text  = "0";

        m_imgTireMark       = GameUtil.FindChildByName(hudTextsGO, "HUD_DRIFT_COMBO");
        m_imgTireMark.active= false;

        m_txtMultiplierString.Text = Language.Get("hud_multiplier");

        // Move the multiplier to avoid any extra white space
        m_txtMultiplier.transform.position = 
            new Vector3( m_txtMultiplierString.transform.position.x + m_txtMultiplierString.TotalWidth * CONST.WIDTH_RATIO + 0.2f,
                        m_txtMultiplier.transform.position.y,
                        m_txtMultiplier.transform.position.z );

        m_csMultiplier      = new ComboSlider(m_txtMultiplier);
        m_csMultiplier.State= ComboSlider.eState.None;

        m_csMultiplierString = new ComboSlider(m_txtMultiplierString);
        m_csMultiplierString.State  = ComboSlider.eState.None;

        m_txtDrift.Hide(true);
        m_txtPenalty.Hide(true);
        m_txtCurrentScore.Hide(true);
        m_txtCurrentScoreText.Hide(true);
    }

    private bool HasActiveBonus()
    {
        return (m_currentBonuses != 0);
    }

    private void SetBonusActive(eBonusType bonus, bool isActive = true)
    {
        // & 0x1F keeps the shift between 0 and 31.
        int maskIdx = (((int)bonus) & 0x1F);
        if(isActive)
            m_currentBonuses |= (1 << maskIdx);
        else
            m_currentBonuses &= ~(1 << maskIdx);
    }

    /// <summary>
    /// Drifting means slide speed above DRIFT_CUTOFF (9); every drift check in this class goes
    /// through here.
    /// </summary>
    private bool IsDrifting()
    {
        return ( m_car.SlideSpeed > DRIFT_CUTOFF );
    }

    /// <summary>
    /// Doubled car speed above 65 enables the bonus. Example: speed 40 doubles to 80, (80 - 65) / 5
    /// = 3, plus 1 gives 4; speed 60 gives 12, capped to 10.
    /// </summary>
    private void UpdateSpeed()
    {
        SetBonusActive( eBonusType.Speed, ( (m_car.MySpeed * 2) > SPEED_MIN) );
        if ( IsBonusActive(eBonusType.Speed) )
        {
            int mult = Mathf.Min( (int)( ( (m_car.MySpeed) * 2 - SPEED_MIN ) / SPEED_DIVIDER) + 1, SPEED_MAX_MULT );
            m_currentMult += mult;
        }
    }

    private void UpdateStyle()
    {
        // The angle counts to either side. Angles above 90 wrap modulo 90. For example, 100
        // becomes 10, which is below ANGLE_MIN and so gives no style bonus.
        int angle = (int) ( Mathf.Abs(m_car.MyAngle) > 90 ? (int) Mathf.Abs(m_car.MyAngle) % 90 : Mathf.Abs(m_car.MyAngle) );
        SetBonusActive( eBonusType.Style, ( angle > ( ANGLE_MIN ) ) );
        if( IsBonusActive(eBonusType.Style) )
        {
            // Example: angle 50 gives (50 - 17) / 15 = 2, plus 1 is 3; the cap of 5 is reached
            // from angle 77.
            int mult = Mathf.Min( ( angle - ANGLE_MIN ) / ANGLE_DIVIDER, ANGLE_MAX_MULT - 1 ) + 1;
            m_currentMult += mult;
        }
    }

    /// <summary>
    /// Extra points per distance unit added in Update: 0 below doubled speed 60, then linear up to
    /// 12 at 90. Example: speed 40 doubles to 80, x = 20 / 30, bonus 8.
    /// </summary>
    private float GetSpeedBonus()
    {
        float speed = ( m_car.MySpeed * 2 );
        
        if( speed < SPEED_BONUS_MINSPEED )
            return 0.0f;

        float x = Mathf.Clamp01( ( speed - SPEED_BONUS_MINSPEED ) / ( SPEED_BONUS_MAXSPEED - SPEED_BONUS_MINSPEED ) );

        return (1-x) * SPEED_BONUS_MINBONUS + x * SPEED_BONUS_MAXBONUS;
    }

    /// <summary>
    /// The start time is set on the first zone frame, which is detected because the bit is still
    /// clear; the bit is written only afterwards. Example at time scale 1: after 1.2 seconds,
    /// floor(2.4) + 1 = 3. At time scale 0 the count is skipped to keep the division defined.
    /// Leaving the zone clears the bit, so re-entering restarts the count.
    /// </summary>
    private void UpdateZone()
    {
        bool isInBonusZone = m_car.IsBonusZone;
        if( isInBonusZone && !Mathf.Approximately(Time.timeScale, 0.0f) )
        {
            if( !IsBonusActive(eBonusType.Zone) )
            {
                m_zoneStartTime = Time.time;
            }
            int mult = Mathf.Min( Mathf.FloorToInt( ( Time.time - m_zoneStartTime ) / ( ZONE_TIME_PER_MULT * Time.timeScale ) ) + 1, ZONE_MAX_MULT );
            m_currentMult += mult;
        }
        SetBonusActive(eBonusType.Zone, isInBonusZone);
    }

    private void HidePenalty()
    {
        m_txtPenalty.Hide(true);
        m_penaltyTimer = 0f;
    }

    /// <summary>
    /// ForceClear makes every visible slider fade; the grace timers are cleared so the next combo
    /// starts without a pending fade.
    /// </summary>
    private void HideCurrentCombo()
    {
        m_lastNoBonusTimeMult  = 0.0f;  // No penality the first time
        m_lastNoBonusTimeBonus = 0.0f;  // No penality the first time

        m_csMultiplier.ForceClear();
        m_csMultiplierString.ForceClear();

        for (int i = 0; i < (int)eBonusType.qty; i++)
        {
            m_arComboSliders[i].ForceClear();
        }
    }

    private void HideCurrentScore()
    {
        m_imgTireMark.active = false;
        m_txtDrift.Hide( true );
        m_txtCurrentScore.Hide( true );
        m_txtCurrentScoreText.Hide( true );
    }

    /// <summary>
    /// Advances the label state at most one step per call: None to Drift on the first shown frame,
    /// then Drift to DriftCombo once the slide direction has flipped. DriftCombo stays until Reset.
    /// </summary>
    private void ShowCurrentCombo(bool isForced)
    {
        switch( m_comboState )
        {
            case eComboState.None:
            {
                m_txtDrift.Hide( false );
                m_imgTireMark.active = true;
                m_txtDrift.Text = Language.Get( "current_drift" );
                m_comboState = eComboState.Drift;
            } break;
            case eComboState.Drift:
            {
                if(m_isDriftCombo)
                {
                    m_imgTireMark.active = false;
                    m_txtDrift.Text = Language.Get( "current_combo" );
                    m_comboState = eComboState.DriftCombo;
                }
            } break;
            default:
                break;
        }

        // Throttles the score text to one refresh per m_comboRefreshTime scaled by the time scale;
        // isForced bypasses it for the final value.
        if( Time.time > ( m_lastComboRefreshTime + m_comboRefreshTime * Time.timeScale ) || isForced )
        {
            m_txtCurrentScore.Hide(false);
            m_txtCurrentScore.Text = Mathf.Round( m_currentComboSum ).ToString();
            m_txtCurrentScoreText.Hide(false);
            m_lastComboRefreshTime = Time.time;
        }
    }

    /// <summary>
    /// While a bonus is active during a drift, the multiplier slides in and shows X followed by the
    /// value. Once that stops and the slider is Active, it fades after LAST_NO_BONUS_TIME_DELAY; a
    /// slider still sliding in is left to finish first.
    /// </summary>
    private void UpdateMultiplicators()
    {
        // Update the multiplicators
        if(HasActiveBonus() && IsDrifting())
        {
            if(CurrentMult != m_lastMultiplicator)
            {
                m_txtMultiplier.Text = "X" + CurrentMult.ToString();
            }
            m_lastMultiplicator = CurrentMult;

            if(m_csMultiplier.State == ComboSlider.eState.None)
            {
                m_csMultiplier.State       = ComboSlider.eState.SlidingIn;
                m_csMultiplierString.State = ComboSlider.eState.SlidingIn;
            }          

            m_lastNoBonusTimeMult = 0.0f;
        }
        else if ( m_csMultiplier.State == ComboSlider.eState.Active)
        {
            if( m_lastNoBonusTimeMult == 0.0f)
            {
                m_lastNoBonusTimeMult = Time.time;
            }
            else if ( m_lastNoBonusTimeMult + LAST_NO_BONUS_TIME_DELAY * Time.timeScale < Time.time )
            {
                m_lastNoBonusTimeMult = 0.0f;

                m_csMultiplier.State = ComboSlider.eState.Fade;
                m_csMultiplierString.State = ComboSlider.eState.Fade;
            }
        }

        m_csMultiplier.Update();
        m_csMultiplierString.Update();
    }

    /// <summary>
    /// Shows one bonus label at a time: the one whose bonus became active most recently.
    /// </summary>
    private void UpdateComboSliders()
    {
        // Update the combo bar
        int maxActiveBonusIdx = 0;
        // All bonuses active this frame get the same LastActiveTime, so ties are settled by the
        // latest LastActiveInit. Example: Speed on since 2.0 and Style turning on at 3.5 picks
        // Style. On equal start times the lower index stays.
        for(int i = 0; i < (int)eBonusType.qty; i++)
        {
            if(IsBonusActive( (eBonusType)i ) && IsDrifting() )
            {
                m_arComboSliders[i].LastActiveTime = Time.time;
                if(!WasBonusActive( (eBonusType)i ) )
                {
                    m_arComboSliders[i].LastActiveInit = Time.time;
                }

                if( m_arComboSliders[maxActiveBonusIdx].LastActiveTime < m_arComboSliders[i].LastActiveTime )
                {
                    maxActiveBonusIdx = i;
                }
                else if( m_arComboSliders[maxActiveBonusIdx].LastActiveTime == m_arComboSliders[i].LastActiveTime )
                {
                    maxActiveBonusIdx = ( m_arComboSliders[maxActiveBonusIdx].LastActiveInit < m_arComboSliders[i].LastActiveInit ) ? i : maxActiveBonusIdx;
                }
            }
        }

        // The chosen label slides in and becomes m_lastActiveBonusIdx, and other active labels
        // fade. An inactive label fades at once, except the last chosen one, which waits
        // LAST_NO_BONUS_TIME_DELAY. Every active bonus zeroes that timer in this loop, so the wait
        // completes only while no bonus is active during a drift.
        for(int i = 0; i < (int)eBonusType.qty; i++)
        {
            if(IsBonusActive( (eBonusType)i ) && IsDrifting() )
            {
                m_lastNoBonusTimeBonus = 0.0f;  // No penality the first time
                if(maxActiveBonusIdx == i)
                {
                    if(m_arComboSliders[i].State == ComboSlider.eState.None)
                    {
                        m_arComboSliders[i].State = ComboSlider.eState.SlidingIn;
                        m_lastActiveBonusIdx = i;
                    }
                }
                else
                {
                    if (m_arComboSliders[i].State == ComboSlider.eState.Active)
                    {
                        m_arComboSliders[i].State = ComboSlider.eState.Fade;
                    }
                }
            }
            else
            {
                if (m_arComboSliders[i].State == ComboSlider.eState.Active)
                {
                    if(m_lastActiveBonusIdx == i)
                    {
                        if(m_lastNoBonusTimeBonus == 0.0f)
                        {
                            m_lastNoBonusTimeBonus = Time.time;
                        }
                        else if ( m_lastNoBonusTimeBonus + LAST_NO_BONUS_TIME_DELAY * Time.timeScale < Time.time )
                        {
                            m_lastNoBonusTimeBonus = 0.0f;
                            m_arComboSliders[i].State = ComboSlider.eState.Fade;  
                        }
                    }
                    else
                    {
                        m_arComboSliders[i].State = ComboSlider.eState.Fade;  
                    }
                }
            }
        }

        // Advances each slider's animation once per call.
        for (int i = 0; i < (int)eBonusType.qty; i++)
        {
            m_arComboSliders[i].Update();
        }
    }
}
