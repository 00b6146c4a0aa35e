using System.Collections;
using UnityEngine;

/// <summary>
/// Scene changes go through the dummy_loader scene: the wanted scene is saved under
/// CONST.KEY_CURRENT_SCENE and RRDummyLoader loads it from there once the old scene's assets are
/// freed. The scene being left is saved under CONST.KEY_PREV_SCENE for the screens that go back to
/// it. Run LoadLevelByName with StartCoroutine.
/// </summary>
public class LevelLoading
{
	/// <summary>
	/// GameManager.arSceneNames holds the same name.
	/// </summary>
	private const string DUMMY_LOADER_SCENE = "dummy_loader";

	private static LevelLoading instance = null;

	public static LevelLoading INSTANCE
	{
		get
		{
			if( instance == null )
			{
				instance = new LevelLoading();
			}
			return instance;
		}
	}

	public IEnumerator LoadLevelByName( string levelName )
	{
		// Reloading the same scene keeps the previous scene it came from.
		if( levelName != Application.loadedLevelName )
		{
			PlayerPrefsExt.SetString( CONST.KEY_PREV_SCENE, Application.loadedLevelName );
		}
		PlayerPrefsExt.SetString( CONST.KEY_CURRENT_SCENE, levelName );
		PlayerPrefsExt.Save();

		Application.LoadLevel( DUMMY_LOADER_SCENE );
		yield break;
	}
}
