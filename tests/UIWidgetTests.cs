using System;
using System.IO;
using Ralteza.Localization;
using UnityEngine;
using Xunit;

/// <summary>
/// Localised text, the UI widgets, UI sounds and music, scene helpers.
/// </summary>
public class UIWidgetTests
{
	/// <summary>
	/// Walks the path and reuses objects that exist. A missing one is created under the one before
	/// it. Components go only on the last object, and a second call adds them again.
	/// </summary>
	static GameObject Make(string path, params Type[] components)
	{
		GameObject go = null;
		foreach (string name in path.Split('/'))
		{
			Transform child = go != null ? go.transform.FindChild(name) : null;
			GameObject next = child != null ? child.gameObject : GameObject.Find("/" + name);
			if (next == null)
			{
				next = new GameObject(name);
				if (go != null)
					next.transform.parent = go.transform;
			}
			go = next;
		}
		foreach (Type type in components)
			go.AddComponent(type);
		return go;
	}

	[Fact]
	public void LanguageGivesTheTextOfTheCurrentLanguageAndTextIsWrappedOrCutToItsWidth()
	{
		Play.Start(Play.NewFolder());
		Language.SwitchLanguage(LanguageCode.EN);
		Assert.Equal("Confirm", Language.Get("confirm"));
		string folder = Resources.Folder;
		try
		{
			// A temporary folder that holds only the Turkish file. The finally block puts the
			// folder back and returns to English for the later checks.
			Resources.Folder = Play.NewFolder();
			Directory.CreateDirectory(Path.Combine(Resources.Folder, "Localization"));
			File.WriteAllText(Path.Combine(Resources.Folder, "Localization", "TURKISH.txt"), "confirm=Onayla\n");
			Language.SwitchLanguage(LanguageCode.TURKISH);
			Assert.Equal("Onayla", Language.Get("confirm"));
			Assert.Equal(LanguageCode.TURKISH, Language.CurrentLanguage());
		}
		finally
		{
			Resources.Folder = folder;
			Language.SwitchLanguage(LanguageCode.EN);
		}

		GameObject label = Make("Label", typeof(RRTextController));
		label.GetComponent<SpriteTextNew>().maxWidth = 5f;
		// A width of 5 wraps the three five-letter words onto three lines. The trailing spaces are
		// trimmed before comparing.
		label.GetComponent<SpriteTextNew>().Text = "HELLO WORLD AGAIN";
		Assert.Equal(new[] { "HELLO", "WORLD", "AGAIN" }, Array.ConvertAll(label.GetComponent<TextMesh>().text.Split('\n'), line => line.TrimEnd()));
		label.GetComponent<RRTextController>().m_wrapMode = RRTextController.eWrapMode.cutend;
		label.GetComponent<SpriteTextNew>().maxWidth = 3f;
		// The new wrap mode and width are checked only after a frame.
		Engine.Frame();
		Assert.Equal("HELLO ...", label.GetComponent<TextMesh>().text);
		Assert.Empty(Engine.Errors);
	}

	// The settings screen finds a language's button by the name ToString gives, whichever
	// of the files' spellings holds the value.
	[Fact]
	public void EveryLanguageSpellingGivesItsButtonName()
	{
		LanguageCode[] spellings = { LanguageCode.English, LanguageCode.FR_French, LanguageCode.CN_Chinese, LanguageCode.Dutch,
			LanguageCode.Espano, LanguageCode.ITALIAN, LanguageCode.Japanese, LanguageCode.KR_Korean, LanguageCode.Portugues, LanguageCode.RUSSIAN };
		Assert.Equal("EN FR ZH DE ES IT JA KO PT RU", string.Join(" ", Array.ConvertAll(spellings, c => c.ToString())));
	}

	[Fact]
	public void WidgetsKeepTheirLooksInStepAndReportToTheirScript()
	{
		Play.Start(Play.NewFolder());
		Receiver r = Boot.NewReceiver();
		GameObject button = Make("Button", typeof(UIButton));
		Make("Button/HOVER", typeof(SpriteText));
		Make("Button/NORMAL", typeof(SpriteText));
		button.AddComponent<UIButtonExtention>().localizedText = "cancel";
		Engine.Frame();
		// The localised key "cancel" is shown as "Cancel" on the normal look after a frame.
		Assert.Equal("Cancel", GameObject.Find("Button/NORMAL").GetComponent<SpriteText>().Text);
		button.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.OVER);
		// While the button is hovered, only the hover look can be found. Disabling it hides that
		// too.
		Assert.NotNull(GameObject.Find("Button/HOVER"));
		Assert.Null(GameObject.Find("Button/NORMAL"));
		button.GetComponent<UIButton>().SetControlState(UIButton.CONTROL_STATE.DISABLED);
		Assert.Null(GameObject.Find("Button/HOVER"));

		foreach (Type type in new[] { typeof(UIButtonExtPauseMenu), typeof(UIButtonGesture) })
		{
			GameObject options = Make(type.Name, typeof(UIButton));
			foreach (string state in new[] { "A", "B" })
			{
				Make(type.Name + "/" + state + "/NORMAL", typeof(SpriteText));
				Make(type.Name + "/" + state + "/HOVER", typeof(SpriteText));
			}
			options.AddComponent(type);
			// The fields and AddState are reached by reflection so one loop serves both types.
			type.GetField("scriptTocall").SetValue(options.GetComponent(type), r);
			type.GetField("methodTocall").SetValue(options.GetComponent(type), "Got");
			type.GetMethod("AddState").Invoke(options.GetComponent(type), new object[] { "A" });
			type.GetMethod("AddState").Invoke(options.GetComponent(type), new object[] { "B" });
			Engine.Frame();
			// One tap moves from state A (index 0) to B (index 1), which is reported as "Got 1".
			// B's normal look then shows, and its hover and A's looks are hidden.
			Play.Tap(type.Name, 1);
			Engine.Frame();
			Assert.False(GameObject.Find(type.Name + "/B/NORMAL").GetComponent<SpriteText>().IsHidden());
			Assert.True(GameObject.Find(type.Name + "/B/HOVER").GetComponent<SpriteText>().IsHidden());
			Assert.True(GameObject.Find(type.Name + "/A/NORMAL").GetComponent<SpriteText>().IsHidden());
		}
		Assert.Equal(new[] { "Got 1", "Got 1" }, r.Calls);

		Make("UICamera", typeof(Camera));
		UISlider slider = Make("Slider", typeof(UISlider)).GetComponent<UISlider>();
		slider.width = 4f;
		slider.height = 1f;
		UISliderExtention sliderExt = slider.gameObject.AddComponent<UISliderExtention>();
		sliderExt.ScriptTocall = r;
		sliderExt.CallbackOnRelease = "Got";
		Engine.Frames(2);
		// The slider spans x 640 to 960 on the 1280-pixel screen (orthographic size 5).
		Play.Touch(720f, 400f);
		// The release at 720 gives (720 - 640) / 320 = 0.25.
		Assert.Equal(new[] { "Got 1", "Got 1", "Got 0.25" }, r.Calls);
		Assert.Empty(Engine.Errors);
	}

	// The arrows step a state toggle through its states but its last one (its disabled
	// look), both ways round.
	[Fact]
	public void ToggleArrowsWrapRoundTheStatesButTheLast()
	{
		Play.Start(Play.NewFolder());
		UIStateToggleBtn toggle = Make("Toggle", typeof(UIStateToggleBtn)).GetComponent<UIStateToggleBtn>();
		toggle.states = new[] { "A", "B", "C", "Disabled" };
		Make("Toggle/Left", typeof(UIButton), typeof(ToggleButtonArrowL)).GetComponent<UIButton>().methodToInvoke = "onClick";
		Make("Toggle/Right", typeof(UIButton), typeof(ToggleButtonArrowR)).GetComponent<UIButton>().methodToInvoke = "onClick";
		Engine.Frame();
		// Four states, the last being the disabled look. Left from A wraps to C, and right from C
		// wraps back to A.
		Play.Tap("Toggle/Left", 1);
		Assert.Equal("C", toggle.StateName);
		Play.Tap("Toggle/Right", 1);
		Assert.Equal("A", toggle.StateName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void UISoundsPlayTheirClipsAndTheMusicPlaysAtTheSavedVolume()
	{
		Play.ToMainMenu(Play.NewFolder());
		GAME_SETTINGS.MusicVolume = 0.5f;
		GAME_SETTINGS.SoundFxVolume = 0.8f;
		UISoundController sounds = UISoundController.GetInstance();
		sounds.PlaySoundById(UISound.BACK_SOUND);
		AudioSource fx = sounds.GetComponent<AudioSource>();
		// The back sound plays the popup-close clip at the effects volume of 0.8.
		Assert.Equal("ui_popup_close", fx.clip.name);
		Assert.Equal(0.8f, fx.volume);
		Assert.True(fx.isPlaying);

		sounds.PlayUIMusic();
		AudioSource music = GameObject.Find("UISoundController/UIMusic").GetComponent<AudioSource>();
		Assert.Equal("ui_music", music.clip.name);
		// A music setting of 0.5 plays at 0.3.
		Assert.Equal(0.3f, music.volume, 0.001f);
		Assert.True(music.loop && music.isPlaying);

		// Game music keeps the looping it is asked for.
		sounds.PlayGameMusic("race_music", true, null);
		Assert.Equal("race_music", music.clip.name);
		Assert.True(music.loop && music.isPlaying);
		Assert.Empty(Engine.Errors);
	}

	// FadeOut fades from full opacity.
	[Fact]
	public void FadesImageLoopAutoScaleAndAlignAroundDoWhatTheyNameOverTheFrames()
	{
		Play.Start(Play.NewFolder());
		UIButton fadeOut = Make("FadeOut", typeof(UIButton), typeof(FadeOut)).GetComponent<UIButton>();
		UIButton fadeInOut = Make("FadeInOut", typeof(UIButton), typeof(FadeInOut)).GetComponent<UIButton>();
		GameObject loop = Make("Loop");
		// The children are made out of numeric order. The asserts below show the loop going 1,
		// then 3, then 4, which is child order.
		foreach (int i in new[] { 1, 3, 4, 0, 2 })
			Make("Loop/UIBackground" + i, typeof(PackedSprite));
		loop.AddComponent<ImageLoop>();
		Make("Main Camera", typeof(Camera));
		AutoScale scale = Make("Scaler", typeof(AutoScale)).GetComponent<AutoScale>();
		scale.m_ScaledTransform = Make("Scaler/Scaled").transform;
		scale.m_v3MaxScale = new Vector3(3f, 3f, 3f);
		scale.m_fScaleTime = 2f;
		Engine.Frames(30);
		// 30 frames are 0.5 s at the 60 frames a second the timings below use.
		Assert.Equal(0.5f, fadeOut.color.a, 0.02f);
		Engine.Frames(60);
		// FadeInOut eases from opaque to clear over 3 s: half way at 1.5 s, then it is destroyed.
		Assert.Equal(0.5f, fadeInOut.color.a, 0.02f);
		Engine.Frames(400);
		// After 490 frames FadeOut is fully clear, and FadeInOut has destroyed its object.
		Assert.Equal(0f, fadeOut.color.a);
		Assert.Null(GameObject.Find("FadeInOut"));
		// After its 2 s delay the loop fades UIBackground1 into UIBackground3 (1 s), and 5 s later
		// UIBackground3 into UIBackground4.
		Assert.Equal(1f, GameObject.Find("Loop/UIBackground4").GetComponent<PackedSprite>().color.a, 0.001f);
		Assert.Equal(0f, GameObject.Find("Loop/UIBackground3").GetComponent<PackedSprite>().color.a, 0.001f);
		Assert.True(GameObject.Find("Loop/UIBackground1").GetComponent<PackedSprite>().IsHidden());
		// 490 frames are 8 1/6 s: 1/12 into the fifth 2 s scaling cycle.
		Assert.Equal(1f + 2f / 12f, scale.m_ScaledTransform.localScale.x, 0.02f);
		Assert.Equal(5f * 11f / 12f, scale.m_ScaledTransform.localPosition.x, 0.05f);

		SpriteText left = Make("Pair/Left", typeof(SpriteText)).GetComponent<SpriteText>();
		SpriteText right = Make("Pair/Right", typeof(SpriteText)).GetComponent<SpriteText>();
		left.Text = "AB";
		GameObject pair = GameObject.Find("Pair");
		// Kept inactive while the fields are set, so the component's first Awake and OnEnable see
		// them in place.
		pair.SetActive(false);
		AlignAroundGO align = pair.AddComponent<AlignAroundGO>();
		align.m_lhsObject = left.gameObject;
		align.m_rhsObject = right.gameObject;
		align.m_spaceBetween = 1f;
		align.m_useOffset = false;
		pair.SetActive(true);
		// The right text changes after the pair is enabled, and the placement below follows the
		// new width.
		right.Text = "CDEF";
		// Widths 1 and 2 on the 1280x800 screen (width ratio 16/15) and a space of 1: 4.2 apart.
		Assert.Equal(2.1f, right.transform.position.x, 0.01f);
		Assert.Equal(-2.1f, left.transform.position.x, 0.01f);
		Assert.Equal(SpriteText.Anchor_Pos.Upper_Right, right.anchor);
		Assert.Empty(Engine.Errors);
	}
}
