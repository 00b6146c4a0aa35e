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

	/// <summary>
	/// The game state's scene; GameManager's state becomes state, the one it leaves its previous
	/// state.
	/// </summary>
	public IEnumerator LoadLevelByName( eGameState state )
	{
		GameManager.Instance.GamePrevState = GameManager.Instance.GameState;
		GameManager.Instance.GameState = state;

		return LoadLevelByName( GameManager.GetLevelName( state ) );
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

		Application.LoadLevel( GameManager.GetLevelName( eGameState.gamestate_dummy_loader ) );
		yield break;
	}
}
