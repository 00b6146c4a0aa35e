using UnityEngine;

/// <summary>
/// The online game's clock: NetworkTime is the local time moved by the offset to the server's
/// clock, and AveragePing the mean round trip to it. Both stay local (offset and ping 0) until the
/// online game measures them.
/// </summary>
public class TimeManager
{
	private static TimeManager instance = null;

	private double m_timeOffset = 0.0;
	private double m_averagePing = 0.0;

	public static TimeManager Instance
	{
		get
		{
			if( instance == null )
			{
				instance = new TimeManager();
			}
			return instance;
		}
	}

	public double NetworkTime
	{
		get { return Time.time + m_timeOffset; }
	}

	public double AveragePing
	{
		get { return m_averagePing; }
	}
}
