using System.Globalization;
using System.Text;
using UnityEngine;

// The race's scenes, track_1 ... track_13 (TRACKS.arTrackSceneName): all the same simple closed
// track. The road (30 wide) runs round the rectangle x -200..200, z -100..100, starting on the
// bottom straight heading +x: twenty direction checkpoints (layer 12), four lap points (21, lap_1
// on the start line), an infield off the road (18), a run-off lane past the first corner ending in
// a dead end (19), two bonus zones at the far corners (13) and barriers round the outside (25).
// With the spawn points, the intro's camera points, the minimap's corner locators, the road's
// renderer, the race's controller, the HUD and the two cameras.
public static partial class Scenes
{
	static partial void RegisterTracks()
	{
		// The project's layer collision matrix: the cars' bodies meet walls and cars, and only
		// their trigger boxes (24, 29) meet the track's triggers.
		foreach (int car in new int[] { 11, 28 })
			foreach (int trigger in new int[] { 12, 13, 18, 19, 21, 24, 29 })
				Physics.IgnoreLayerCollision(car, trigger, true);

		string track = TrackView();
		s_straightIntoRace = null;
		for (int i = 1; i <= 13; i++)
			Engine.AddScene("track_" + i, StartStraightIntoRace, track + RoadView(i));
	}

	// The track a start straight into a race is for, while the intro's start runs first.
	static string s_straightIntoRace;

	// A run that starts in a track scene runs the intro's start first (BootFirst); when the dummy
	// loader brings it back, the race is a career race on this track, set up as the track select
	// screen (not among the game's files) sets one up. False while the intro runs: the track is not
	// built then.
	private static bool StartStraightIntoRace()
	{
		string scene = Application.loadedLevelName;
		if (BootFirst(scene))
		{
			s_straightIntoRace = scene;
			return false;
		}
		if (s_straightIntoRace == scene)
		{
			s_straightIntoRace = null;
			GameManager.Instance.PlayMode = ePlayMode.playmode_career;
			CONST.TRACK_TYPE = TRACKS.GetTrackFromSceneName(scene);
			TRACKS.SetCurrentTrackIndex(TRACKS.GetTrackIndex(CONST.TRACK_TYPE));
			TRACKS.InitTrackProperties(CONST.TRACK_TYPE, GAME_SETTINGS.GameDifficulty);
		}
		return true;
	}

	// The road's renderer, with track N's common ground material (TRACKS_QUALITY's names).
	private static string RoadView(int track)
	{
		return "Road: MeshRenderer.sharedMaterial = Materials/track" + track.ToString("00") + "_ground01\n";
	}

	private static string TrackView()
	{
		StringBuilder v = new StringBuilder();
		v.Append("GameController: GameController\n");
		v.Append("HUD: HUDController\n");
		v.Append("Main Camera: Camera AudioListener\n");
		v.Append("Main Camera: GameObject.tag = MainCamera\n");
		v.Append("UICamera: Camera\n");
		v.Append("UICamera: Camera.orthographicSize = 320\n");
		v.Append("_Script_LMw: ShaderLightMapData\n");

		// Round each corner a gate before, at and after it, so that the line between a gate's
		// neighbours (the car is put back on it when more than about 77 away) stays near the road.
		float[,] checkPoints = {
			{ -100, -100 }, { 0, -100 }, { 100, -100 }, { 170, -100 }, { 200, -100 },
			{ 200, -70 }, { 200, 0 }, { 200, 70 }, { 200, 100 },
			{ 170, 100 }, { 100, 100 }, { 0, 100 }, { -100, 100 }, { -170, 100 }, { -200, 100 },
			{ -200, 70 }, { -200, 0 }, { -200, -70 }, { -200, -100 }, { -170, -100 } };
		for (int i = 0; i < checkPoints.GetLength(0); i++)
		{
			Trigger(v, "CheckPoints/checkpoint_" + (i + 1), 12, checkPoints[i, 0], checkPoints[i, 1], 0, 0);
			v.Append("CheckPoints/checkpoint_" + (i + 1) + ": CheckPoint\n");
		}

		Trigger(v, "LapPoints/lap_1", 21, -100, -100, 0, 0);
		Trigger(v, "LapPoints/lap_2", 21, 200, 0, 0, 0);
		Trigger(v, "LapPoints/lap_3", 21, 0, 100, 0, 0);
		Trigger(v, "LapPoints/lap_4", 21, -200, 0, 0, 0);

		Trigger(v, "Zones/infield", 18, 0, 0, 370, 170);
		Trigger(v, "Zones/deadend", 19, 250, -100, 10, 30);
		Trigger(v, "Zones/bonus_1", 13, 200, 100, 30, 30);
		Trigger(v, "Zones/bonus_2", 13, -200, 100, 30, 30);

		Wall(v, "Barriers/bottom", 24, -117, 482, 2);
		Wall(v, "Barriers/right", 217, 16, 2, 202);
		Wall(v, "Barriers/top", 0, 117, 436, 2);
		Wall(v, "Barriers/left", -217, 0, 2, 236);
		Wall(v, "Barriers/runoff", 238, -84, 42, 2);
		Wall(v, "Barriers/runoff_end", 260, -100, 2, 34);

		Point(v, "SpawnPoints/spawn_1", -90, 0, -100, 0, 90);
		Point(v, "SpawnPoints/spawn_2", 200, 0, 10, 0, 0);
		Point(v, "SpawnPoints/spawn_3", -10, 0, 100, 0, 270);
		Point(v, "SpawnPoints/spawn_4", -200, 0, -10, 0, 180);
		Point(v, "SpawnPoints/spawn_5", 200, 0, -60, 0, 0);
		Point(v, "SpawnPoints/spawn_6", 160, 0, 100, 0, 270);
		Point(v, "SpawnPoints/spawn_7", -200, 0, 60, 0, 180);
		Point(v, "SpawnPoints/spawn_8", -160, 0, -100, 0, 90);

		Point(v, "IntroPoints/intro_1", 0, 40, -180, 15, 0);
		Point(v, "IntroPoints/intro_2", 250, 30, 0, 15, 270);
		Point(v, "IntroPoints/intro_3", -110, 5, -100, 10, 90);

		// The minimap's top left is the track's +x, -z corner.
		Point(v, "locator_nw", 220, 0, -120, 0, 0);
		Point(v, "locator_se", -220, 0, 120, 0, 0);
		return v.ToString();
	}

	// A trigger box on a layer; a size of 0 is a gate across the road (34 wide, 4 deep).
	private static void Trigger(StringBuilder v, string path, int layer, float x, float z, float sizeX, float sizeZ)
	{
		if (sizeX == 0f)
		{
			bool alongX = z == -100f || z == 100f;
			bool corner = (x == -200f || x == 200f) && alongX;
			sizeX = corner || !alongX ? 34f : 4f;
			sizeZ = corner || alongX ? 34f : 4f;
		}
		v.Append(path + ": BoxCollider\n");
		v.Append(path + ": BoxCollider.isTrigger = true\n");
		v.Append(path + ": BoxCollider.size = " + Num(sizeX) + " 6 " + Num(sizeZ) + "\n");
		v.Append(path + ": GameObject.layer = " + layer + "\n");
		v.Append(path + ": Transform.position = " + Num(x) + " 0 " + Num(z) + "\n");
	}

	private static void Wall(StringBuilder v, string path, float x, float z, float sizeX, float sizeZ)
	{
		v.Append(path + ": BoxCollider\n");
		v.Append(path + ": BoxCollider.size = " + Num(sizeX) + " 4 " + Num(sizeZ) + "\n");
		v.Append(path + ": GameObject.layer = 25\n");
		v.Append(path + ": Transform.position = " + Num(x) + " 0 " + Num(z) + "\n");
	}

	private static void Point(StringBuilder v, string path, float x, float y, float z, float pitch, float yaw)
	{
		v.Append(path + ": Transform.position = " + Num(x) + " " + Num(y) + " " + Num(z) + "\n");
		v.Append(path + ": Transform.rotation = " + Num(pitch) + " " + Num(yaw) + " 0\n");
	}

	private static string Num(float f)
	{
		return f.ToString(CultureInfo.InvariantCulture);
	}
}
