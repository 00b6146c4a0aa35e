using UnityEngine;

/// <summary>
/// Needs an AudioSource on the same object. Sets 60% of the effects volume once at Awake; later
/// setting changes are not applied.
/// </summary>
public class setVolumeEffect : MonoBehaviour {

	// Use this for initialization
	void Awake ()
    {
		GetComponent<AudioSource>().volume = GAME_SETTINGS.SoundFxVolume * 0.6f;
	}
}
