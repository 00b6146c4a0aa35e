using UnityEngine;

/// <summary>
/// The online game's clock, in milliseconds as the race's snapshots are stamped (carRemote reads the
/// gap between two stamps in ms): NetworkTime is the local time moved by the offset to the server's
/// clock, and AveragePing the mean round trip to it. Nothing measures them yet, so both stay local
/// (offset and ping 0).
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
		get { return Time.time * 1000.0 + m_timeOffset; }
	}

	public double AveragePing
	{
		get { return m_averagePing; }
	}
}
