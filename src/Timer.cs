using UnityEngine;

/// <summary>
/// The race clock, on the HUD's timer text. It counts down from CONST.RACE_TIME only when the HUD
/// calls doUpdate, shows the time left as mm:ss, and tells the HUD once when it runs out.
/// </summary>
public class Timer : MonoBehaviour
{
	private SpriteText m_timerText = null;
	private float m_timeLeft = 0f;
	private bool m_timeUp = false;

	/// <summary>
	/// Seconds left on the clock.
	/// </summary>
	public float TimeLeft
	{
		get { return m_timeLeft; }
	}

	public bool IsTimeUp
	{
		get { return m_timeUp; }
	}

	private void Awake()
	{
		m_timerText = GetComponent<SpriteText>();
		m_timeLeft = CONST.RACE_TIME;
	}

	public void doUpdate()
	{
		if( m_timeUp )
		{
			return;
		}

		m_timeLeft -= Time.deltaTime;
		if( m_timeLeft <= 0f )
		{
			m_timeLeft = 0f;
			m_timeUp = true;
		}

		if( m_timerText != null )
		{
			m_timerText.Text = Utils.getFormattedTime( m_timeLeft );
		}

		if( m_timeUp && HUDController.GetInstance() != null )
		{
			HUDController.GetInstance().OnTimeUp();
		}
	}
}
