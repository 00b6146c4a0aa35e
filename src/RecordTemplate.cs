/// <summary>
/// One row of a local leaderboard (SCORE.GetLocalTrackScore and its twins): the player's name,
/// the car, the time in seconds, the score and the date.
/// </summary>
public class RecordTemplate
{
	public string name = string.Empty;
	public string car_model = string.Empty;
	public int time;
	public double score;
	public string date = string.Empty;
}
