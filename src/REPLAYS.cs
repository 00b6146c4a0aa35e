using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using UnityEngine;

/// <summary>
/// The recorded runs the AI car plays back, one per track, difficulty and replay type, kept as
/// files in the Replays folder of the game's resources, in Recorder's format (a
/// BinaryFormatter-serialised Replay): "&lt;track&gt;_&lt;difficulty&gt;_&lt;type&gt;.bytes", e.g.
/// "montreal_medium_Leader.bytes". A debug recording (CHEATS' RecordingAI modes) writes
/// "&lt;track&gt;_&lt;difficulty&gt;_&lt;type&gt;_&lt;score&gt;.bytes" beside them for the track being raced at
/// the current difficulty; the chosen one is renamed without its score to be played, or played as
/// it is with CHEATS.s_forceReplayScore set to its score.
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
		string name = track + "_" + difficulty + "_" + type;
		if (CHEATS.s_forceReplayScore != -1)
		{
			name += "_" + CHEATS.s_forceReplayScore;
		}

		string path = Path.Combine(Path.Combine(Resources.Folder, REPLAY_FOLDER), name + ".bytes");
		if (!File.Exists(path))
		{
			return false;
		}

		BinaryFormatter bf = new BinaryFormatter();
		using (FileStream file = File.OpenRead(path))
		{
			replay = (Replay)bf.Deserialize(file);
		}
		return true;
	}

	public static string GetWriteReplayName(eReplayType type, long score)
	{
		string folder = Path.Combine(Resources.Folder, REPLAY_FOLDER);
		Directory.CreateDirectory(folder);
		return Path.Combine(folder, CONST.TRACK_TYPE + "_" + GAME_SETTINGS.GameDifficulty + "_" + type + "_" + score + ".bytes");
	}
}
