using UnityEngine;

public static partial class Scenes
{
	/// <summary>
	/// The race results screen and the scenes its buttons and the pause menu load that no other part
	/// of the game holds: car select, track select, the congratulations screen and the tournament
	/// ladder have no script among the game's files, so they start empty. The results screen's
	/// controller loads its view, RACE_RESULTS; the UI sound player it plays on is one the boot
	/// keeps across scenes, and the scene holds one for a start straight into it (a second one
	/// removes itself).
	/// </summary>
	static partial void RegisterResults()
	{
		Engine.AddScene("race_results",
			"RaceResults: RRRaceResultController\n" +
			"UISoundController: UISoundController\n");
		Engine.AddScene("select_vehicle", "");
		Engine.AddScene("select_course", "");
		Engine.AddScene("congratulations", "");
		Engine.AddScene("drift_battle", "");
	}
}
