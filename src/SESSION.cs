/// <summary>
/// The race just run: its score record and its statistics, filled while racing and read by the
/// race result screen. VALID says the result has not been counted yet; the result screen clears
/// it once it has, so a result is counted once.
/// </summary>
public class SESSION
{
	public static sRecords RECORD;
	public static sStat STAT;
	public static bool VALID = false;

	/// <summary>
	/// Clears the record and the statistics before a new race.
	/// </summary>
	public static void Reset()
	{
		RECORD = new sRecords();
		STAT = new sStat();
	}
}
