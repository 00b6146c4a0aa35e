using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

/// <summary>
/// The recorded runs the AI car plays back, one per track, difficulty and replay type, kept as
/// files in the REPLAY_FOLDER folder in Recorder's format (a BinaryFormatter-serialised Replay):
/// "Replays/&lt;track&gt;_&lt;difficulty&gt;_&lt;type&gt;.bytes", e.g.
/// "Replays/calgary_medium_Leader.bytes". A debug recording (CHEATS' RecordingAI modes) writes
/// "Replays/&lt;track&gt;_&lt;difficulty&gt;_&lt;type&gt;_&lt;score&gt;.bytes" for the track being raced at the
/// current difficulty; the chosen one is renamed without its score to be played.
/// </summary>
public class REPLAYS
{
	private static string REPLAY_FOLDER = "Replays";

	/// <summary>
	/// Loads the run for this difficulty, type and track into replay; false, with replay left as
	/// it was, when there is none.
	/// </summary>
	public static bool ReadReplay(ref Replay replay, eGameDifficulty difficulty, eReplayType type, eTrack track)
	{
		string path = Path.Combine(REPLAY_FOLDER, track + "_" + difficulty + "_" + type + ".bytes");
		if (!File.Exists(path))
		{
			return false;
		}

		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.Open(path, FileMode.Open))
		{
			replay = (Replay)bf.Deserialize(file);
		}
		return true;
	}

	public static string GetWriteReplayName(eReplayType type, long score)
	{
		return Path.Combine(REPLAY_FOLDER, CONST.TRACK_TYPE + "_" + GAME_SETTINGS.GameDifficulty + "_" + type + "_" + score + ".bytes");
	}
}
