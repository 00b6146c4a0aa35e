using System;
using System.Collections;
using System.Collections.Generic;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;
using Ralteza.Localization;

/// <summary>
/// Online matchmaking and racing. Each test starts the game server stand-in in-process on
/// a free port and points the game at it (DRIFT_GAME_SERVER). One game instance runs through the
/// game's own code; the other player is a Peer: the SmartFox stand-in client driven by the test,
/// sending what the other game would (the engine is global, so two games can't share a process).
/// </summary>
public class OnlineTests : IDisposable
{
	GameServer m_server = new GameServer();
	Peer m_peer;
	// The statics an online race changes, as a new process has them.
	float m_raceTime = CONST.RACE_TIME;
	int m_laps = CONST.LAP_COUNT;
	eTrack m_track = CONST.TRACK_TYPE;

	public OnlineTests()
	{
		m_server.Start(0);
		Environment.SetEnvironmentVariable("DRIFT_GAME_SERVER", "127.0.0.1:" + m_server.Port);
		SmartFox.PaceToWallClock = false;
	}

	public void Dispose()
	{
		Engine.Quit();
		if (m_peer != null)
			m_peer.Sfs.Disconnect();
		m_server.Stop();
		Environment.SetEnvironmentVariable("DRIFT_GAME_SERVER", null);
		SmartFox.PaceToWallClock = true;
		CONST.MM_TYPE = eMMType.local;
		CONST.SESSION_MODE = GameKitSessionMode.Client;
		CONST.RACE_TIME = m_raceTime;
		CONST.LAP_COUNT = m_laps;
		CONST.TRACK_TYPE = m_track;
	}

	/// <summary>A start of the game through its boot chain, then the multiplayer screen.</summary>
	static void StartMultiplayer()
	{
		CONST.SESSION_MODE = GameKitSessionMode.Client;
		Play.ToMainMenu(Play.NewFolder());
		Engine.LoadScene("multiplayer");
	}

	/// <summary>Runs frames (the peer taking its events after each) until the condition holds.</summary>
	void RunUntil(Func<bool> done, int maxFrames = 5000)
	{
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			Engine.Frame();
			if (m_peer != null)
				m_peer.Sfs.ProcessEvents();
		}
		Assert.True(done(), "not reached in " + maxFrames + " frames");
	}

	// No server, a lost server, then no partner: the time-out popup offers a retry; the retry
	// hosts a game room, a guest joins, they swap their user info and both load the host's track.
	[Fact]
	public void WithoutServerOrPartnerTheTimeOutOffersARetryWhichHostsAndTheGuestLoadsTheHostsTrack()
	{
		Environment.SetEnvironmentVariable("DRIFT_GAME_SERVER", "127.0.0.1:1");
		StartMultiplayer();
		RunUntil(() => PopUpController.INSTANCE.IsPopupActive() && Play.Text("UITextLayer/UITextBody") == Language.Get("text_unable_mm_connect").ToUpper());
		Engine.Quit();

		// The server lost while the guest looks for a room: the search stops and the time-out still
		// offers the retry.
		GameServer lost = new GameServer();
		lost.Start(0);
		Environment.SetEnvironmentVariable("DRIFT_GAME_SERVER", "127.0.0.1:" + lost.Port);
		StartMultiplayer();
		RunUntil(() => Play.Text("UITextLayer/UITextBody").StartsWith(Language.Get("online_mm_step3_guest").ToUpper()));
		lost.Stop();
		RunUntil(() => Play.Text("UITextLayer/UITextBody") == Language.Get("text_unable_mm_connect").ToUpper());
		Assert.Empty(Engine.Errors);
		Engine.Quit();

		Environment.SetEnvironmentVariable("DRIFT_GAME_SERVER", "127.0.0.1:" + m_server.Port);
		m_peer = new Peer("Peer");
		StartMultiplayer();
		// As guest the game finds no room with a host in it.
		RunUntil(() => Play.Text("UITextLayer/UITextBody") == Language.Get("text_unable_mm_connect").ToUpper());
		Assert.Equal(GameKitSessionMode.Server, CONST.SESSION_MODE);
		Engine.Frames(5);
		Play.Tap("UIRightBtn", 0);

		string hostRoom = OnlineConnectionManager.INSTANCE.Connection.MySelf.Name + "'s game";
		RunUntil(() => m_peer.Sfs.RoomManager.GetRoomByName(hostRoom) != null);
		m_peer.Sfs.Send(new JoinRoomRequest(m_peer.Sfs.RoomManager.GetRoomByName(hostRoom).Id, null, m_peer.Sfs.LastJoinedRoom.Id));
		RunUntil(() => m_peer.Got("userinfo") != null);
		Hashtable hostInfo = m_peer.Payload("userinfo").hashtableFromJson();
		Assert.Equal(GameManager.Instance.Player.Name, hostInfo["name"]);
		Assert.Equal(CONST.MM_LAP_COUNT.ToString(), hostInfo["lap_count"]);
		Assert.Equal(CONST.MM_RACE_TIME.ToString(), hostInfo["race_time"]);
		Assert.Equal(CAR_SPECS.GetCurrentCarIndex().ToString(), hostInfo["car_index"]);

		m_peer.SendInfo(m_peer.Info(1));
		RunUntil(() => m_peer.Got("loadlevel") != null);
		Assert.Equal("Peer", ConnectionManager.INSTANCE.RemotePlayerName);
		Assert.Equal(TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE), m_peer.Payload("loadlevel"));
		RunUntil(() => Application.loadedLevelName == m_peer.Payload("loadlevel"));
		Assert.Empty(Engine.Errors);
	}

	/// <summary>The peer hosts a game room; the game joins it as guest and they swap user info.</summary>
	void MatchAsGuest(int laps)
	{
		m_peer = new Peer("Host");
		RoomSettings settings = new RoomSettings("Host's game");
		settings.IsGame = true;
		settings.MaxUsers = 2;
		settings.Extension = new RoomExtension(OnlineConnectionManager.ExtName, OnlineConnectionManager.ExtClass);
		m_peer.Sfs.Send(new CreateRoomRequest(settings, true, m_peer.Sfs.LastJoinedRoom));
		m_peer.Sfs.ProcessEvents();

		StartMultiplayer();
		RunUntil(() => m_peer.Got(SFSEvent.USER_ENTER_ROOM) != null);
		m_peer.SendInfo(m_peer.Info(laps));
		RunUntil(() => m_peer.Got("userinfo") != null);
	}

	// The game as guest joins the peer's room, swaps user info and loads the host's track
	// with the host's lap count.
	[Fact]
	public void AsGuestTheGameJoinsTheHostsRoomSwapsUserInfoAndLoadsTheHostsTrack()
	{
		MatchAsGuest(3);
		Assert.Equal(GameManager.Instance.Player.Name, m_peer.Payload("userinfo").hashtableFromJson()["name"]);
		Assert.Equal(3, ConnectionManager.INSTANCE.RaceLapCount);

		m_peer.Send("loadLevel", "track_3");
		RunUntil(() => Application.loadedLevelName == "track_3");
		Assert.Equal(TRACKS.GetTrackFromSceneName("track_3"), CONST.TRACK_TYPE);
		Assert.Empty(Engine.Errors);
	}

	// Each car shows on the other side, skip-intro, resume and replay-done reach the other
	// side, and the results show the race lost to the peer's score.
	[Fact]
	public void RacingOnlineEachSideSeesTheOthersCarAndMessagesAndTheResultShowsWonOrLost()
	{
		CONST.RACE_TIME = 6f;
		MatchAsGuest(1);
		m_peer.Send("loadLevel", "track_3");
		RunUntil(() => GameController.GetInstance() != null && GameController.GetInstance().GetRemoteCar() != null);
		GameController game = GameController.GetInstance();
		carRemote remote = game.GetRemoteCar();

		// The player's car reaches the peer as snapshots; the peer's snapshots place the remote car.
		RunUntil(() => m_peer.Got("transform_update") != null);
		Hashtable snap = m_peer.Payload("transform_update").hashtableFromJson();
		Assert.Equal(game.GetPlayer().transform.position.z, float.Parse((string)snap["pz"]), 2);
		m_peer.SendSnapshot(new Vector3(10, 0, -90), 100, 1000);
		m_peer.SendSnapshot(new Vector3(12, 0, -90), 500, 1200);
		RunUntil(() => (remote.transform.position - new Vector3(12, 0, -90)).magnitude < 0.01f);
		Assert.Equal("500", HUDController.GetInstance().OpponentScoreText.Text);

		// A touch skips the intro, and the peer hears of it.
		Engine.Touch(640, 400, TouchPhase.Began);
		RunUntil(() => m_peer.Got("skip_intro") != null);
		Engine.Touch(640, 400, TouchPhase.Ended);
		RunUntil(() => game.GameCurrentState == GameState.GameRunning);

		// Paused, the game's resume reaches the peer.
		HUDController.GetInstance().PauseGame();
		Engine.Frames(5);
		Play.Tap("UI5ResumeGameBtn", 0);
		RunUntil(() => m_peer.Got("resume_game") != null);

		// While racing the remote car follows the snapshots. Time up, the replay plays until the
		// peer's replay ends, which ends the game's (and the game tells the peer); the results show
		// the race lost to the peer's score.
		m_peer.SendSnapshot(new Vector3(20, 0, -90), 90000, 1400);
		RunUntil(() => remote.transform.position.x > 15f);
		RunUntil(() => game.GameCurrentState == GameState.GameReplay);
		m_peer.Send("replay_done", "");
		RunUntil(() => game.GameCurrentState != GameState.GameReplay && m_peer.Got("replay_done") != null, 60);
		RunUntil(() => Application.loadedLevelName == "race_results");
		// The day's first result brings the daily bonus first.
		RunUntil(() => PopUpController.INSTANCE.IsPopupActive());
		Engine.Frames(40);
		Play.Tap("POPUPS(Clone)/UIRoot/UIButtonLayer/UICloseBtn", 0);
		SpriteText result = GameObject.Find("UIPopupLayer/UITextBodyWinLost").GetComponent<SpriteText>();
		RunUntil(() => result.Text == Language.Get("text_you_lost"));
		Assert.Equal(90000, SESSION.STAT.OPPONENT_SCORE);
		Assert.False(SESSION.STAT.PLAYER_WON);
		Assert.Empty(Engine.Errors);
	}
}

/// <summary>
/// The other player: a SmartFox client in the zone's lobby that keeps every event it gets.
/// </summary>
public class Peer
{
	public SmartFox Sfs = new SmartFox(false);
	public List<BaseEvent> Events = new List<BaseEvent>();
	string m_name;

	public Peer(string name)
	{
		m_name = name;
		foreach (string type in new[] { SFSEvent.CONNECTION, SFSEvent.LOGIN, SFSEvent.UDP_INIT, SFSEvent.ROOM_JOIN, SFSEvent.USER_ENTER_ROOM, SFSEvent.EXTENSION_RESPONSE })
			Sfs.AddEventListener(type, Events.Add);
		Sfs.Connect("127.0.0.1", int.Parse(Environment.GetEnvironmentVariable("DRIFT_GAME_SERVER").Split(':')[1]));
		Sfs.ProcessEvents();
		Sfs.Send(new LoginRequest(name, "", "Driftmania2"));
		Sfs.ProcessEvents();
		Sfs.Send(new JoinRoomRequest("The Lobby"));
		Sfs.ProcessEvents();
		Assert.Equal("The Lobby", Sfs.LastJoinedRoom.Name);
	}

	/// <summary>The last event of that type, or extension response with that command.</summary>
	public BaseEvent Got(string type)
	{
		BaseEvent last = null;
		foreach (BaseEvent evt in Events)
			if (evt.Type == type || (evt.Type == SFSEvent.EXTENSION_RESPONSE && (string)evt.Params["cmd"] == type && ((ISFSObject)evt.Params["params"]).GetInt("id") != Sfs.MySelf.Id))
				last = evt;
		return last;
	}

	public string Payload(string cmd)
	{
		return ((ISFSObject)Got(cmd).Params["params"]).GetSFSObject("data").GetUtfString("payload");
	}

	/// <summary>What the other game sends as its user info (PlayerProfile.GetMMSerializedData).</summary>
	public Hashtable Info(int laps)
	{
		Hashtable info = GameManager.Instance.Player.GetMMSerializedData();
		info["name"] = m_name;
		info["lap_count"] = laps.ToString();
		return info;
	}

	/// <summary>The peer's car as the other game sends it (snapShot JSON), stamped in ms.</summary>
	public void SendSnapshot(Vector3 position, long score, double stamp)
	{
		snapShot snap = new snapShot();
		snap.pos(position);
		snap.rot(Quaternion.identity);
		snap.score = score;
		Hashtable json = snap.SerializedJSON();
		json["timestamp"] = stamp.ToString("F2");
		Send("transform_update", json.toJson());
	}

	public void SendInfo(Hashtable info)
	{
		Send("sendUserInfo", info.toJson());
	}

	public void Send(string cmd, string payload)
	{
		ISFSObject obj = new SFSObject();
		obj.PutUtfString("payload", payload);
		Sfs.Send(new ExtensionRequest(cmd, obj, Sfs.LastJoinedRoom));
	}
}
