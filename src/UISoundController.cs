/*
 * Keeps one persistent object for UI audio. The first instance's Awake adds an AudioSource for
 * effects and a child named UIMusic with its own AudioSource for music, and later instances
 * destroy their GameObject. Music requests funnel into PlayMusic, which does nothing while a
 * mediation interstitial or video is showing, and every music method acts only while
 * GAME_SETTINGS.IsOwnMusicPlaying equals unityControlled. PlaySoundById loads each UI clip from
 * Resources once, caches it and plays it on the shared effects source. PlayRollingSound instead
 * builds a separate looping object that the caller holds.
 */
using UnityEngine;
using RRMediation;


public class UISoundController : MonoBehaviour {

    /// <summary>
    /// Set only by the first Awake; GetInstance returns null before that.
    /// </summary>
    private static UISoundController instance = null;

    AudioClip _navigationSound;
    AudioClip _selectionSound;
    AudioClip _extraSound;
    AudioClip _changeSelectionSound;
    AudioClip _backSound;
    AudioClip _purchaseConfirm;
    AudioClip _overlayClose;
    AudioClip _cameraShot;
    AudioClip _sliderChange;
    AudioClip _installUpgrade;
    AudioClip _lockedUpgrade;
    AudioClip _popupApear;
    AudioClip _acceptSound;
    AudioClip _cashGain;
    AudioClip _toggleFx;
    AudioClip _uniSelectionFx;
    AudioClip _thumbFx;
    /// <summary>
    /// Child that holds the music AudioSource, kept separate so effects played by PlaySoundById
    /// never replace the music clip.
    /// </summary>
    GameObject uiMusicGO;
	
	private void Awake()
	{
	// A second copy, for example from reloading a scene that contains this object, destroys its
	// whole GameObject, so any other components on it go too.
	if ( instance == null)
        {
            gameObject.AddComponent<AudioSource>();
			
			uiMusicGO				= new GameObject("UIMusic");
			uiMusicGO.transform.parent	= transform;  
			uiMusicGO.AddComponent<AudioSource>();
			
            instance = this;
            // Keeps the object across scene loads, so the music and the cached clips survive.
            DontDestroyOnLoad( gameObject);
        }
        else
            Destroy( gameObject );
	}

    public static UISoundController GetInstance()
    {
        return instance;
    }

	/// <summary>
	/// Loops the clip named ui_music with no completion callback.
	/// </summary>
	public void PlayUIMusic(bool aIgnoreNative = false)
	{
      PlayMusic("ui_music", true, null, aIgnoreNative);
	}

    
    /// <summary>
    /// Same path as PlayUIMusic, but the caller picks the file, looping and callback.
    /// </summary>
    public void PlayGameMusic(string aFile, bool aLoop, System.Action aCallback,bool aIgnoreNative = false)
    {
        PlayMusic(aFile, aLoop, aCallback, aIgnoreNative);
    }

    public void PlayMusic(string aFile, bool aLoop, System.Action aCallback, bool aIgnoreNative)
    {
        // Music is not started while an ad is on screen; the request is dropped, not queued.
        if (RRMediationController.INSTANCE != null &&
                (RRMediationController.INSTANCE.IsInterstitialOrVideoShowing()))
        {
            return;
        }

        if (GAME_SETTINGS.IsOwnMusicPlaying == (int)eOwnMusicController.unityControlled)
        {
            // A clip is loaded when none is set or its name differs from aFile. Resources.Load
            // names the clip after its asset file, so asking again for the file that is playing
            // does nothing.
            if (uiMusicGO.GetComponent<AudioSource>().clip == null)
            {
                loadAudioFileAtPath_Unity(aFile, aLoop, aCallback);
            }
            else if (uiMusicGO.GetComponent<AudioSource>().clip.name != aFile)
            {
                loadAudioFileAtPath_Unity(aFile, aLoop, aCallback);
            }
            else if (!uiMusicGO.GetComponent<AudioSource>().isPlaying)
            {
                // A same-named clip that is loaded but not playing goes to ResumeAudio. After
                // StopUIMusic the clip is null, so the file is loaded and played again from the
                // start.
                uiMusicGO.GetComponent<AudioSource>().ResumeAudio();
            }
        }
    }

    void loadAudioFileAtPath_Unity(string file, bool loop, System.Action callback)
    {
        if (GAME_SETTINGS.IsOwnMusicPlaying == (int)eOwnMusicController.unityControlled)
        {
            Debug.Log("loadAudioFileAtPath_Unity:" + file);
            AudioSource aSource = uiMusicGO.GetComponent<AudioSource>();
            // Replaces the music source's clip; aFile is a path relative to Resources/Audio/music.
            aSource.clip = (Resources.Load("Audio/music/" + file, typeof(AudioClip))) as AudioClip;
            // Volume is the music setting scaled by c_volumeMusic, and it is set only here and in
            // AdjustUIMusicVolume.
            aSource.volume = GAME_SETTINGS.MusicVolume * GAME_SETTINGS.c_volumeMusic;
            // The bypass flags keep the music free of effect filters, listener effects and reverb
            // zones.
            aSource.bypassEffects = true;
            aSource.bypassListenerEffects = true;
            aSource.bypassReverbZones = true;

            aSource.loop = loop;
            aSource.Play();
            if (callback == null)
            {
                aSource.Play();
            }
            else
            {
                // With a callback, the coroutine from playAudio runs on this component, so it
                // stops if this GameObject is deactivated or destroyed.
                StartCoroutine(aSource.playAudio(callback));
            }
        }
    }

    //ADJUST VOLUME
	public void AdjustUIMusicVolume(bool aIgnoreNative = false)
	{
        
        if (GAME_SETTINGS.IsOwnMusicPlaying == (int)eOwnMusicController.unityControlled)
        {
            // Only a playing source is updated; a paused or stopped one keeps its old volume until
            // the next load sets it again.
            if (uiMusicGO.GetComponent<AudioSource>().isPlaying)
            {
                uiMusicGO.GetComponent<AudioSource>().volume = GAME_SETTINGS.MusicVolume*GAME_SETTINGS.c_volumeMusic;
            }
        }
	}

    //STOP
    public void StopUIMusic(bool aIgnoreNative = false)
    {
        if (GAME_SETTINGS.IsOwnMusicPlaying == (int)eOwnMusicController.unityControlled)
        {
            if (uiMusicGO.GetComponent<AudioSource>().isPlaying)
            {
                // Clearing the clip makes the next PlayMusic reload the file even if it has the
                // same name.
                uiMusicGO.GetComponent<AudioSource>().Stop();
                uiMusicGO.GetComponent<AudioSource>().clip = null;
            }
        }
    }

    //PAUSE
	public void PauseUIMusic(bool aIgnoreNative = false)
	{
        if (GAME_SETTINGS.IsOwnMusicPlaying == (int)eOwnMusicController.unityControlled)
        {
            // Pauses the source whether or not it is playing; PlayMusic later sends a same-named
            // clip that is not playing to ResumeAudio.
            uiMusicGO.GetComponent<AudioSource>().PauseAudio();
        }
	}
	
    
        //ROLLING SOUND
    public GameObject PlayRollingSound()
    {
		// Each call creates a new root object in the current scene with a looping clip at effects
		// volume. The caller must stop or destroy it, since nothing here keeps a reference.
		var RollSound				= new GameObject("RollingSound");
		RollSound.AddComponent<AudioSource>();
		RollSound.GetComponent<AudioSource>().clip 				= Resources.Load("Audio/UI/raceresults_points_rolling", typeof(AudioClip)) as AudioClip;
		RollSound.GetComponent<AudioSource>().volume 			= GAME_SETTINGS.SoundFxVolume;
		RollSound.GetComponent<AudioSource>().loop 				= true;
		RollSound.GetComponent<AudioSource>().mute 				= false;
		RollSound.GetComponent<AudioSource>().Play();
		
       return RollSound;
    }
    
 
	//PLAY BY ID
    public void PlaySoundById(UISound id)
    {
        // Each case loads its clip on first use and keeps it in a field. An id with no case leaves
        // the previous clip on the source and plays that again.
        switch (id)
        {
            case UISound.NAVIGATION_SOUND:
                if (_navigationSound == null)
                {
                    _navigationSound = (Resources.Load("Audio/UI/ui_click_02", typeof(AudioClip))) as AudioClip;
                }
                // GetComponent returns the AudioSource on this object, the one added in Awake, not
                // the UIMusic child's source.
                GetComponent<AudioSource>().clip = _navigationSound;
                break;
            case UISound.SELECTION_SOUND:
                    if (_selectionSound == null)
                    {
                        _selectionSound = (Resources.Load("Audio/UI/ui_click_10", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _selectionSound;
                    break;
            case UISound.EXTRA_SOUND:
                    if (_extraSound == null)
                    {
                        _extraSound = (Resources.Load("Audio/UI/ui_click_08", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _extraSound;
                    break;
            case UISound.CHANGE_SELECTION:
                    if (_changeSelectionSound == null)
                    {
                        _changeSelectionSound = (Resources.Load("Audio/UI/ui_click_changeselection", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _changeSelectionSound;
                    break;
            case UISound.BACK_SOUND:
                    if (_backSound == null)
                    {
                        _backSound = (Resources.Load("Audio/UI/ui_popup_close", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _backSound;
                    break;
            case UISound.PURCHASE_CONFIRM:
                    if (_purchaseConfirm == null)
                    {
                        _purchaseConfirm = (Resources.Load("Audio/UI/ui_confirm_purchase", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _purchaseConfirm;
                    break;
            case UISound.OVERLAY_CLOSE:
                    if (_overlayClose == null)
                    {
						_overlayClose = (Resources.Load("Audio/UI/ui_click_04", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _overlayClose;
                    break;
            case UISound.CAMERA_SHOT:
                    if (_cameraShot == null)
                    {
                        _cameraShot = (Resources.Load("Audio/UI/camera_shot", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _cameraShot;
                    break;
            case UISound.SLIDER_CHANGE:
                    if (_sliderChange == null)
                    {
                        _sliderChange = (Resources.Load("Audio/UI/ui_click03", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _sliderChange;
                    break;
             case UISound.INSTALL_UPGRADE:
                    if (_installUpgrade == null)
                    {
                        _installUpgrade = (Resources.Load("Audio/UI/ui_swipe_01", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _installUpgrade;
                    break;
            case UISound.LOCKED_UPGRADE:
                    if (_lockedUpgrade == null)
                    {
                        _lockedUpgrade = (Resources.Load("Audio/UI/ui_click_06", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _lockedUpgrade;
                    break;
            case UISound.POPUP_APPEAR:
                    if (_popupApear == null)
                    {
                        _popupApear = (Resources.Load("Audio/UI/ui_popup_appear", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _popupApear;
                    break;
            case UISound.ACCEPT_SOUND:
                    if (_acceptSound == null)
                    {
                        _acceptSound = (Resources.Load("Audio/UI/ui_click_accept", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _acceptSound;
                    break;
             case UISound.CASH_GAIN:
                    if (_cashGain == null)
                    {
                        _cashGain = (Resources.Load("Audio/UI/cash_gain", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _cashGain;
                    break;
            case UISound.TOGGLE_SOUND:
                    if (_toggleFx == null)
                    {
                        _toggleFx = (Resources.Load("Audio/UI/ui_click_01", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _toggleFx;
                    break;
             case UISound.UNI_SELECTION_FX:
                    if (_uniSelectionFx == null)
                    {
                        _uniSelectionFx = (Resources.Load("Audio/UI/ui_click_05", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _uniSelectionFx;
                    break;
             case UISound.THUMBNAIL_FX:
                    if (_thumbFx == null)
                    {
                        _thumbFx = (Resources.Load("Audio/UI/ui_click_03", typeof(AudioClip))) as AudioClip;
                    }
                    GetComponent<AudioSource>().clip = _thumbFx;
                    break;
        }
        
		// Loop and mute are reset on every call so the shared source always plays once at the
		// current effects volume. Play restarts the source, cutting off any effect still sounding.
		GetComponent<AudioSource>().volume 		= GAME_SETTINGS.SoundFxVolume;
		GetComponent<AudioSource>().loop 		= false;
		GetComponent<AudioSource>().mute 		= false;
		GetComponent<AudioSource>().Play();
    }
	
	
	private void OnApplicationPause(bool pause)
	{	
        if( GameController.GetInstance() != null && GameController.GetInstance().GameCurrentState == GameState.GamePaused)
        {
            return;
        }
	}
}
