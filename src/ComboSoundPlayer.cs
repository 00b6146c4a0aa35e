/*
 * Loads two crowd clips from Resources at Start and adds an AudioSource for them. PlayComboSound
 * plays one of the two at random, at 0.4 of effects volume, unless crowd sound is disabled.
 */
using UnityEngine;

public class ComboSoundPlayer : MonoBehaviour 
{
	private const int nbSounds 		= 2;
	private const string ASSET_PATH	= "Audio/InGame/ingame_crowd0";

	private AudioSource m_audioSource	= null;
	private AudioClip[] m_arSounds 		= null;

	/** Init */
	void Start() 
	{
		m_arSounds		= new AudioClip[nbSounds];
		for (int i = 0; i < nbSounds; ++i)
			m_arSounds[i]	= Resources.Load(string.Concat(ASSET_PATH,(i + 1).ToString()), typeof(AudioClip)) as AudioClip;
		
		m_audioSource	= gameObject.AddComponent<AudioSource>();
	}

	public void PlayComboSound()
	{
		// Plays only when a roll in 0 to 100 falls below the probability times 100, so a
		// probability of 0.3 plays on about 30% of calls.
		if (Random.Range(0.0f, 100.0f) >= CONST.COMBO_SOUND_PLAY_PROBABILITY * 100.0f || GAME_SETTINGS.CrowSound == eActiveState.disabled)
			return;
		
		m_audioSource.clip 		= m_arSounds[Random.Range(0, nbSounds)];
		m_audioSource.volume 	= GAME_SETTINGS.SoundFxVolume * 0.4f;

        m_audioSource.Play();
	}
}
