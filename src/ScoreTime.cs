/// <summary>
/// A score reached in a recorded run and the time, in seconds from the start of the recording,
/// at which it was first reached.
/// </summary>
public class ScoreTime
{
	public long score;
	public float time;
}
