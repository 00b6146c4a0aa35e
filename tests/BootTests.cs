using System;
using System.Collections.Generic;
using System.Linq;
using Ralteza.Localization;
using UnityEngine;
using Xunit;

/// <summary>
/// A script that records the calls the game's UI makes to it by name.
/// </summary>
public static class Boot
{
	/// <summary>
	/// Each test gets a fresh receiver. Its methods are private and are reached only through the
	/// method names handed to the popups and the input controller.
	/// </summary>
	public static Receiver NewReceiver()
	{
		return new GameObject("Receiver").AddComponent<Receiver>();
	}
}

/// <summary>
/// Every call appends its own name. Got also appends the value it was passed, so a slider's 0.25
/// shows up as "Got 0.25".
/// </summary>
public class Receiver : MonoBehaviour
{
	public List<string> Calls = new List<string>();

	void Yes() { Calls.Add("Yes"); }
	void No() { Calls.Add("No"); }
	void Done() { Calls.Add("Done"); }
	void Got(object value) { Calls.Add("Got " + value); }
}

/// <summary>
/// Start-up, popups, text entry, keyboard and pad navigation.
/// </summary>
public class BootTests
{
	[Fact]
	public void TheIntroSetsTheGameUpAndGoesThroughTheLoadingScreenAndDummyLoaderToTheMainMenu()
	{
		Play.NewProcess(Play.NewFolder());
		Engine.LoadScene(Scenes.Intro);
		List<string> scenes = new List<string>();
		HashSet<string> titles = new HashSet<string>();
		for (int i = 0; i < 90; i++)
		{
			Engine.Frame();
			// A scene is added only when it differs from the last one added, so the list gives the
			// order of the scenes rather than the frames spent in each.
			if (scenes.Count == 0 || scenes[scenes.Count - 1] != Application.loadedLevelName)
				scenes.Add(Application.loadedLevelName);
			if (GameObject.Find("UITopBar/UITitle") != null)
				titles.Add(Play.Text("UITopBar/UITitle"));
		}

		Assert.Equal(new[] { "Intro", "dummy_loader", "main_menu" }, scenes);
		Assert.Equal(1, CONST.APP_RUN_COUNT);
		Assert.Equal("PLAYER", GameManager.Instance.Player.Name);
		Assert.False(PopUpController.INSTANCE.IsPopupActive());
		Assert.False(UIInputController.INSTANCE.IsActive());
		// The bottom tip is one of tips_text0 to tips_text11, shown upper-cased.
		Assert.Contains(Play.Text("UIBotBar/UITipsVALUE"), Enumerable.Range(0, 12).Select(i => Language.Get("tips_text" + i).ToUpper()));
		// Every one of the three loading titles must have been seen at some frame.
		Assert.Subset(titles, new HashSet<string> { "Loading.", "Loading..", "Loading..." });
		Assert.Empty(Engine.Errors);
	}

	// Scene changes save the wanted scene and go through the dummy loader, which a later
	// start also follows.
	[Fact]
	public void LevelLoadingGoesThroughTheDummyLoaderAndTheNextStartLoadsTheSavedScene()
	{
		string folder = Play.NewFolder();
		Play.ToMainMenu(folder);
		// LoadLevelByName is a coroutine and needs a live behaviour to run it; the sound
		// controller is used for that.
		UISoundController.GetInstance().StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName("game_options"));
		Engine.Frame();
		Assert.Equal("dummy_loader", Application.loadedLevelName);
		Engine.Frames(2);
		Assert.Equal("game_options", Application.loadedLevelName);
		// The scene left behind is saved as the previous scene.
		Assert.Equal("main_menu", PlayerPrefs.GetString(CONST.KEY_PREV_SCENE));

		// Written out so that the start below, on the same folder, can read it.
		PlayerPrefs.Save();
		Play.ToMainMenu(folder);
		// The new start ends on the saved scene, not on the main menu.
		Assert.Equal("game_options", Application.loadedLevelName);
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void PopupsShowTheirTextsCallBackAndCloseOnBack()
	{
		Play.ToMainMenu(Play.NewFolder());
		Receiver r = Boot.NewReceiver();
		PopUpController popups = PopUpController.INSTANCE;

		popups.ShowInfoPopup("Info", "Body text", r, "Done");
		Engine.Frames(3);
		Assert.Equal("BODY TEXT", Play.Text("UITextLayer/UITextBody"));
		Play.Tap("UIButtonLayer/UICloseBtn", 1);

		popups.ShowYesNoPopup("Question", "Sure?", r, "Yes", "No");
		Engine.Frames(3);
		Assert.Equal("YES", Play.Text("UIRightBtn/NORMAL"));
		Play.Tap("UIRightBtn", 1);

		popups.ShowConfirmPopup("Confirm", "Go?", r, "Yes", "No");
		Engine.Frames(3);
		Assert.Equal("CONFIRM", Play.Text("UIRightBtn/NORMAL"));
		// Backspace on a confirm popup answers with its "no" method.
		Play.Key(KeyCode.Backspace);

		// Back on an info popup closes it as its close button does, not with the last query's "no".
		popups.ShowInfoPopup("Info", "Back", r, "Done");
		Engine.Frames(3);
		Play.Key(KeyCode.Backspace);
		// A popup without a close button, taken down by HidePopup, leaves the next ones closable.
		popups.ShowInfoPopup("Wait", "Busy", null, null, true);
		popups.HidePopup();
		// Closing the reward popup calls neither of its two methods; the calls below stay
		// unchanged.
		popups.ShowRewardPopup(r, "Video", "Wall");
		Engine.Frames(3);
		Play.Tap("UIOfferWall/UICloseBtn", 1);
		Assert.False(popups.IsPopupActive());
		popups.ShowInfoPopup("Wait", "Busy", null, null, true);
		popups.HidePopup();

		// Closing the first queued popup calls nothing. The callback fires once, when the last one
		// closes.
		popups.AddQueuedInfoPopup("One", "First");
		popups.AddQueuedInfoPopup("Two", "Second");
		popups.ShowQueuedPopup(r, "Done");
		Engine.Frames(3);
		Assert.Equal("FIRST", Play.Text("UITextLayer/UITextBody"));
		Play.Tap("UIButtonLayer/UICloseBtn", 1);
		Engine.Frames(3);
		Assert.Equal("SECOND", Play.Text("UITextLayer/UITextBody"));
		Assert.Equal(new[] { "Done", "Yes", "No", "Done" }, r.Calls);
		Play.Tap("UIButtonLayer/UICloseBtn", 1);

		Assert.Equal(new[] { "Done", "Yes", "No", "Done", "Done" }, r.Calls);
		Assert.False(popups.IsPopupActive());
		// Once every popup is closed, the popup root is gone too.
		Assert.Null(GameObject.Find("UIRoot"));
		Assert.Empty(Engine.Errors);
	}

	// The limit applies to the text sent.
	[Fact]
	public void TextEntryTakesTypedTextUpperCasedAndLimitedAndSendsItOrTheCancel()
	{
		Play.ToMainMenu(Play.NewFolder());
		Receiver r = Boot.NewReceiver();
		UIInputController.scriptToInvoke = r;
		UIInputController.confirmMethod = "Got";
		UIInputController.cancelMethod = "No";
		UIInputController.characterLimit = 4;
		UIInputController.titleText = "Name";

		UIInputController.INSTANCE.ShowInputHandler();
		Engine.Frames(2);
		// The title comes back upper-cased.
		Assert.Equal("NAME", Play.Text("UITextLayer/UITextTitle"));
		// Only ABCD is sent: the space is not kept, and E is past the limit of 4.
		foreach (KeyCode key in new[] { KeyCode.A, KeyCode.B, KeyCode.Space, KeyCode.C, KeyCode.D, KeyCode.E })
			Play.Key(key);
		Play.Key(KeyCode.Return);
		Assert.Equal(new[] { "Got ABCD" }, r.Calls);
		Assert.False(UIInputController.INSTANCE.IsActive());

		// Backspace is the open keyboard's own key; Escape is the device's back.
		UIInputController.INSTANCE.ShowInputHandler();
		Engine.Frames(2);
		Play.Key(KeyCode.Escape);
		Assert.Equal(new[] { "Got ABCD", "No" }, r.Calls);
		Assert.False(UIInputController.INSTANCE.IsActive());
		Assert.Empty(Engine.Errors);
	}

	[Fact]
	public void ArrowsMoveTheFocusReturnSelectsAndTheConnectedPadTakesOver()
	{
		Play.ToMainMenu(Play.NewFolder());
		Receiver r = Boot.NewReceiver();
		PopUpController.INSTANCE.ShowYesNoPopup("Question", "Sure?", r, "Yes", "No");
		Engine.Frames(3);
		// With nothing focused, the first arrow press puts the focus on the left button.
		Play.Key(KeyCode.RightArrow);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UILeftBtn").GetComponent<UIButton>().controlState);
		Play.Key(KeyCode.RightArrow);
		Assert.Equal(UIButton.CONTROL_STATE.NORMAL, GameObject.Find("UILeftBtn").GetComponent<UIButton>().controlState);
		Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UIRightBtn").GetComponent<UIButton>().controlState);
		// Return picks the focused right button, which is labelled YES.
		Play.Key(KeyCode.Return);
		Engine.Frames(15);
		Assert.Equal(new[] { "Yes" }, r.Calls);

		try
		{
			PopUpController.INSTANCE.ShowYesNoPopup("Question", "Sure?", r, "Yes", "No");
			MOGAController.Connected = true;
			Engine.Frames(3);
			// Once a pad is connected, it becomes the current controller and the focus starts on
			// the left button again.
			Assert.Equal(RRControllerBase.eControllerType.MogaAndroid, RRInput.Instance.CurrentController.Type());
			Assert.True(RRInput.AnyActiveController());
			Assert.Equal(UIButton.CONTROL_STATE.OVER, GameObject.Find("UILeftBtn").GetComponent<UIButton>().controlState);
			// The pad's buttons act on release after a hold: d-pad right, then A.
			foreach (int key in new[] { 22, 96 })
			{
				MOGAController.KeysHeld[key] = true;
				Engine.Frames(2);
				MOGAController.KeysHeld[key] = false;
				Engine.Frame();
			}
			Engine.Frames(15);
			Assert.Equal(new[] { "Yes", "Yes" }, r.Calls);
		}
		finally
		{
			// The pad state is static, so it is put back even when an assert fails. Later tests
			// then see no pad and no held keys.
			MOGAController.Connected = false;
			Array.Clear(MOGAController.KeysHeld, 0, MOGAController.KeysHeld.Length);
		}
		Assert.Empty(Engine.Errors);
	}

	// One press's handlers share one event; Escape is the keyboard's Start and, while no pad
	// is connected, the pad's device back, so a Start handler that takes it keeps the popup open.
	[Fact]
	public void EscapeTakenByAStartHandlerIsNotAlsoABackOnThePopup()
	{
		Play.ToMainMenu(Play.NewFolder());
		Receiver r = Boot.NewReceiver();
		int starts = 0;
		// Setting isDirty marks the press as taken, which keeps the popup from also reading it as
		// back.
		RRControllerBase.RRControllerEvent takeStart = delegate(ref eInputEvent evt) { starts++; evt.isDirty = true; };
		RRInput.Instance.BindStartEvent(takeStart);
		PopUpController.INSTANCE.ShowYesNoPopup("Question", "Sure?", r, "Yes", "No");
		Engine.Frames(3);

		Play.Key(KeyCode.Escape);
		Assert.Equal(1, starts);
		Assert.True(PopUpController.INSTANCE.IsPopupActive());

		RRInput.Instance.UnbindStartEvent(takeStart);
		// With the handler unbound, Escape acts as back: the popup closes with its "no" method,
		// and the count stays at 1.
		Play.Key(KeyCode.Escape);
		Assert.Equal(1, starts);
		Assert.False(PopUpController.INSTANCE.IsPopupActive());
		Assert.Equal(new[] { "No" }, r.Calls);
		Assert.Empty(Engine.Errors);
	}
}
