/*
 * Adds coroutine helpers that start an AudioSource, wait frame by frame until it stops, then
 * invoke an optional callback; pause and resume set one static flag so a paused source keeps the
 * wait going.
 */
using UnityEngine;
using System.Collections;

public static class AudioSourceExtensions {    

    /// <summary>
    /// Shared by every source, so pausing any one holds all waiting coroutines until ResumeAudio is
    /// called on any source.
    /// </summary>
    private static bool hasPaused = false;

    public static IEnumerator playAudio(this AudioSource audioSource, System.Action onComplete) {
        audioSource.Play ();
        // isPlaying is false while paused, so the flag keeps the loop from ending early.
        while (audioSource.isPlaying || hasPaused) {
            yield return null;
        }
        if(onComplete != null)
            onComplete ();
    }
    public static IEnumerator playAudio(this AudioSource audioSource, AudioClip clip, System.Action onComplete) {
        audioSource.clip = clip;
        audioSource.Play();
        while(audioSource.isPlaying || hasPaused) {
            yield return null;
        }
        if(onComplete != null)
            onComplete();
    }
    public static IEnumerator playAudio(this AudioSource audioSource, WWW www, System.Action onComplete) {
        audioSource.clip = www.GetAudioClip(false,true);  //patch from  http://answers.unity3d.com/questions/746260/www-seems-to-mess-up-mp3-file.html
        audioSource.Play();
        while(audioSource.isPlaying || hasPaused) {
            yield return null;
        }
        if(onComplete != null)
            onComplete();
    }

	public static void PauseAudio(this AudioSource audioSource) { 
		hasPaused = true;
		audioSource.Pause(); 
	}
	public static void ResumeAudio(this AudioSource audioSource) {
		hasPaused = false;
		audioSource.Play(); 
	}
}
