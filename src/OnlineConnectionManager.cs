/*
 * Runs online matchmaking for a two-player race over a SmartFox server. Connect creates the client
 * and connects, then logs into the zone with an empty user name and password, starts UDP and joins
 * The Lobby; each of these steps arrives as an event dispatched from FixedUpdate. From the lobby,
 * CONST.SESSION_MODE picks the role: the server side creates a two-seat game room, and the client
 * side looks for a game room with one user and joins it. The two peers then swap player data, the
 * server sends the level name, and both load that level. Messages go as extension requests or as
 * user variables depending on USE_UDP, while a countdown popup with a Disconnect timeout covers
 * the whole search.
 */
using UnityEngine;
using System.Collections;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Logging;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;
using Sfs2X.Requests;
using System.Collections.Generic;

public class OnlineConnectionManager : MonoBehaviour
{
    #region Online Specific GamePlay 
    /// <summary>
    /// Chooses how player and level data are sent: true sends extension requests to the room
    /// extension, false sets user variables that the other peer reads in OnUserVariableUpdate.
    /// </summary>
    public static bool USE_UDP = true;
    /// <summary>
    /// When false, UpdatePopupState shows no popup, locks no input and schedules no timeout, and
    /// neither Connect nor OnJoinRoom starts matchmaking.
    /// </summary>
    public static bool SHOW_ACTIVITY = true;
    public static readonly string ExtName = "dmc2extension";
    public static readonly string ExtClass = "com.obrito.dmc2.Dmc2Extension";
    /// <summary>
    /// Session mode that Disconnect writes back into CONST.SESSION_MODE after a failed or timed-out
    /// search.
    /// </summary>
    public static GameKitSessionMode BASE_MODE;
    public eConnectionState m_connection;
    /// <summary>
    /// JoinRoom scans the room list only while retryCount is at most this value, so with 1 only its
    /// first two calls scan; later calls just reschedule while the user is still outside a game
    /// room.
    /// </summary>
    private static int MAX_RE_TRY = 1;
    /// <summary>
    /// Seconds between JoinRoom attempts, multiplied by Time.timeScale when scheduled: 5 at a time
    /// scale of 1.
    /// </summary>
    private static float RE_TRY_INTERVAL = 5f;
    private int retryCount = 0;
    /// <summary>
    /// Seconds left in the waiting popup; it starts from CONST.ONLINE_MM_TIME_OUT and drops by one
    /// on each OnPopupTextUpdate tick.
    /// </summary>
    private int m_countDown;
    
    #endregion

    #region Private variables 
    
    private string serverName = "203.0.113.10";
    private int serverPort = 9933;
    private string zone = "Driftmania2";
    private SmartFox smartFox = null;
    private LogLevel logLevel = LogLevel.DEBUG;
    private static OnlineConnectionManager mInstance = null;
    private bool eventRegistered = false;
    private string m_levelToPlay = string.Empty;
    private string m_currentText = string.Empty;
    /// <summary>
    /// True from Connect until Disconnect; OnJoinRoom starts matchmaking on entering the lobby only
    /// while it is true, so the lobby join sent by Disconnect does not restart the search.
    /// </summary>
    private bool isNewSession = true;
    /// <summary>
    /// Ids of game rooms JoinRoom has already asked to join; later scans skip them, and nothing
    /// here clears the list, so each room is tried at most once for the life of this instance.
    /// </summary>
    private List<int> banedRoom = new List<int>();
    #endregion

    #region Singleton Pattern

    public static OnlineConnectionManager INSTANCE
    {
        // Builds a scene-surviving GameObject with this component on first access, so callers need
        // not place one in a scene.
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("OnlineConnectionManager").AddComponent(typeof(OnlineConnectionManager)) as OnlineConnectionManager;
            }

            return mInstance;
        }
        set
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("OnlineConnectionManager").AddComponent(typeof(OnlineConnectionManager)) as OnlineConnectionManager;
            }

            mInstance = value;
        }
    }

    #endregion

    void Awake()
    {
        // DRIFT_GAME_SERVER=host:port points the game at a game server stand-in.
        string server = System.Environment.GetEnvironmentVariable("DRIFT_GAME_SERVER");
        // A value such as somehost:9933 splits at the colon into serverName somehost and
        // serverPort 9933; without the variable the field defaults stay.
        if (!string.IsNullOrEmpty(server)) { serverName = server.Split(':')[0]; serverPort = int.Parse(server.Split(':')[1]); }
        #region Web Security Policy 
        if (Application.isWebPlayer)
        {
            // Web player builds fetch the socket policy from the game server before any
            // connection; the last argument is a 500 millisecond timeout.
            if (!Security.PrefetchSocketPolicy(serverName, serverPort, 500))
            {
                UnityEngine.Debug.LogError("Security Exception. Policy file load failed!");
            }
        }
        #endregion

        // Keeps this object and its SmartFox client alive across scene loads, including the level
        // load that ends matchmaking.
        DontDestroyOnLoad(gameObject);

    }

    void InitializeSmartFox()
    {
        if (smartFox == null)
        {
            // Only one client exists at a time; ResetSmartFox sets the field back to null so the
            // next call builds a new client with new listeners.
            smartFox = new SmartFox(false);
            Log("Instantiating SmartFox!");
            RegisterSmartFoxEvent();
        }
    }

    void RegisterSmartFoxEvent()
    {
        // The flag stops listeners from being added twice to one client; UnRegisterSmartFoxEvent
        // clears it so a later registration can run.
        if (!eventRegistered)
        {
            eventRegistered = true;
            smartFox.AddEventListener(SFSEvent.CONNECTION, new EventListenerDelegate(OnConnection));
            smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, new EventListenerDelegate(OnConnectionLost));
            smartFox.AddEventListener(SFSEvent.LOGIN, new EventListenerDelegate(OnLogin));
            smartFox.AddEventListener(SFSEvent.ROOM_JOIN, new EventListenerDelegate(OnJoinRoom));
            smartFox.AddEventListener(SFSEvent.ROOM_JOIN_ERROR, new EventListenerDelegate(OnJoinRoomError));
            smartFox.AddEventListener(SFSEvent.ROOM_CREATION_ERROR, new EventListenerDelegate(OnCreateRoomError));
            smartFox.AddEventListener(SFSEvent.USER_ENTER_ROOM, new EventListenerDelegate(OnUserEnterRoom));
            smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, new EventListenerDelegate(OnUserLeaveRoom));
            smartFox.AddEventListener(SFSEvent.USER_VARIABLES_UPDATE, new EventListenerDelegate(OnUserVariableUpdate));
            smartFox.AddEventListener(SFSEvent.UDP_INIT, new EventListenerDelegate(OnUdpInit));
            smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, new EventListenerDelegate(OnExtensionResponse));
            smartFox.AddLogListener(logLevel, new EventListenerDelegate(OnDebugMessage));
            Log("Registering Event!");
        }
    }

    void UnRegisterSmartFoxEvent()
    {
        if (smartFox != null)
        {
            eventRegistered = false;
            smartFox.RemoveAllEventListeners();
        }
    }

    #region Private Properties 

    public SmartFox Connection
    {
        get
        {
            // Reading the client through this property creates it and registers its listeners if
            // that has not happened yet.
            InitializeSmartFox();
            return smartFox;
        }
    }

    #endregion

    #region Public Interface 

    public void Connect()
    {
        // Each call starts a fresh search: the retry counter is reset, matchmaking on lobby join
        // is allowed again, and step 0 opens the waiting popup with its timeout.
        retryCount = 0;
        isNewSession = true;
        UpdatePopupState(0);
        InitializeSmartFox();
        Log("Session: " + (string.IsNullOrEmpty(smartFox.SessionToken) ? "none" : "set") +" IsConnected->" + smartFox.IsConnected+ " IsConnecting->" + smartFox.IsConnecting + " IsJoining->" + smartFox.IsJoining);
        if (smartFox.IsConnected)
        {
            Log("SmartFox Connected!");

            if (smartFox.CurrentZone != null)
            {
                Log("CurrentZone: " + smartFox.CurrentZone);
                // Already connected and inside a room: matchmaking starts at once instead of
                // waiting for the connect, login, UDP and lobby events.
                if (smartFox.LastJoinedRoom != null && SHOW_ACTIVITY)
                {
                    Log("Last Joind room: " + smartFox.LastJoinedRoom.Name);
                    InitiateMatchMaking();
                }
                else
                {
                    Log("No Joind room!");
                }
            }
            else
            {
                Log("Empty Zone!");
            }
        }
        else if (!smartFox.IsConnecting)
        {
            // The chain continues in OnConnection once the server answers.
            smartFox.Connect(serverName, serverPort);
            m_connection = eConnectionState.Connecting;
        }
        else
        {
            Log("Already Connecting!");
        }
    }

    private void Disconnect()
    {
        UnityEngine.Debug.Log(GetType().ToString() + " ->Disconnect");
        isNewSession = false;
        // Moves the user from any other room back to the lobby; isNewSession was cleared just
        // before, so OnJoinRoom will not start another search when this join lands.
        if (smartFox != null && smartFox.LastJoinedRoom != null && smartFox.LastJoinedRoom.Name != "The Lobby")
        {
            smartFox.Send(new JoinRoomRequest(smartFox.RoomManager.GetRoomByName("The Lobby").Id, null, smartFox.LastJoinedRoom.Id));
        }
        CONST.SESSION_MODE = BASE_MODE;
        UIManager.instance.ClearInputLock();
        // Cancels the timeout itself, pending room searches and the popup countdown, so nothing
        // from the abandoned search fires later.
        CancelInvoke("Disconnect");
        CancelInvoke("JoinRoom");
        CancelInvoke("OnPopupTextUpdate");
        CancelInvoke("SwithToLobby");
        string loadedLevelName = Application.loadedLevelName;
        // On the multiplayer scene a retry prompt appears; its callback is Connect, passed by name
        // on this object, which starts a new search.
        if (loadedLevelName == GameManager.GetLevelName(eGameState.gamestate_multiplayer) && SHOW_ACTIVITY)
        {
            PopUpController.INSTANCE.ShowYesNoPopup(Language.Get("text_warning"), Language.Get("text_unable_mm_connect"), this, "Connect", null, 0, false, false);
        }
    }

    private void SwithToLobby()
    {
        UnityEngine.Debug.Log(GetType().ToString() + " ->SwithToLobby");
        retryCount = 0;
        CONST.SESSION_MODE = GameKitSessionMode.Client;
        if (smartFox.LastJoinedRoom != null && smartFox.LastJoinedRoom.Name != "The Lobby")
        {
            smartFox.Send(new LeaveRoomRequest(smartFox.LastJoinedRoom));
            smartFox.Send(new JoinRoomRequest(smartFox.RoomManager.GetRoomByName("The Lobby").Id, null, smartFox.LastJoinedRoom.Id));
        }
    }

    /// <summary>
    /// Server side: stores the scene for the selected track in m_levelToPlay, then asks for a game
    /// room with at most two users, no spectators and the server extension attached. The true
    /// argument joins the room on creation and leaves the last room. The guest's arrival is handled
    /// in OnUserEnterRoom.
    /// </summary>
    private void CreateCustomRoom()
    {
        if (smartFox.IsConnected && smartFox.MySelf != null)
        {
            m_levelToPlay = TRACKS.GetSceneNameFromTrack(CONST.TRACK_TYPE);
            RoomSettings rs = new RoomSettings(smartFox.MySelf.Name + "'s game");
            rs.GroupId = "default";
            rs.IsGame = true;
            rs.MaxUsers = 2;
            rs.MaxSpectators = 0;
            rs.Extension = new RoomExtension(ExtName, ExtClass);   // Set the extension for server side logic

            smartFox.Send(new CreateRoomRequest(rs, true, smartFox.LastJoinedRoom));
            UpdatePopupState(3);
        }
    }

    /// <summary>
    /// Client-side search, scheduled again with Invoke every RE_TRY_INTERVAL seconds until
    /// HandleLevelLoading, ResetSmartFox or Disconnect cancels it.
    /// </summary>
    private void JoinRoom()
    {
        UpdatePopupState(4);
        bool isJoind = false;
        List<Room> gameList = smartFox.RoomManager.GetRoomList();
        Log("OnRoomFindResult -> " + gameList.Count);

        if (retryCount <= MAX_RE_TRY)
        {
            // Scans from the end of the list and stops at the first unbanned game room with
            // exactly one user, a host still waiting for a guest; the id is banned before the join
            // so the same room is not picked again.
            for (int i = gameList.Count - 1; i >= 0; i--)
            {
                Room r = gameList[i];
                if (banedRoom.Contains(r.Id))
                {
                    continue;
                }
                if (r.IsGame && r.UserCount == 1)
                {
                    isJoind = true;
                    banedRoom.Add(r.Id);
                    Log("Requesting Room id: " + r.Id + " has name: " + r.Name);
                    smartFox.Send(new JoinRoomRequest(r.Id, null, smartFox.LastJoinedRoom.Id));
                    // Schedules a follow-up call in case this join does not lead to a match.
                    Invoke("JoinRoom", RE_TRY_INTERVAL * Time.timeScale);
                    break;
                }
            }
        }
        
        retryCount++;

        // With nothing found and the user still outside a game room, the search runs again after
        // the interval. With MAX_RE_TRY at 1, calls with retryCount 0 and 1 scan; from the third
        // call on only this rescheduling runs.
        if (!isJoind && !smartFox.LastJoinedRoom.IsGame)
        {
            Invoke("JoinRoom", RE_TRY_INTERVAL*Time.timeScale);
        }
    }
    #endregion

    #region Private methods 
    /// <summary>
    /// Steps 1 to 5 choose the localized text the next countdown tick shows; step 0 or any other
    /// value only opens the popup when none is active.
    /// </summary>
    void UpdatePopupState(int step)
    {
       
        if (SHOW_ACTIVITY)
        {
            // The popup and its timers are set up only while no popup is active. That call locks
            // input, sets the countdown and schedules Disconnect one second after the countdown
            // would reach zero: if ONLINE_MM_TIME_OUT were 30, the countdown starts at 30 and
            // Disconnect runs after 31 seconds at a time scale of 1, unless a later step cancels
            // it.
            if (!PopUpController.INSTANCE.IsPopupActive())
            {
                UIManager.instance.LockInput();
                m_countDown = (int)CONST.ONLINE_MM_TIME_OUT;
                Invoke("Disconnect", (CONST.ONLINE_MM_TIME_OUT+1) * Time.timeScale);
                // A zero delay starts the once-per-second countdown loop without waiting a full
                // second.
                Invoke("OnPopupTextUpdate", 0 * Time.timeScale);
                m_currentText = Language.Get("text_mm_waiting");
                string text = Language.Get("text_mm_waiting") + "\n\n" + m_countDown.ToString("00");
                PopUpController.INSTANCE.ShowInfoPopup(Language.Get("text_please_wait"), text, null, null, true, false);
            }
            switch (step)
            {
                case 1:
                    m_currentText = Language.Get("text_mm_waiting");
                    break;
                case 2:
                    m_currentText = Language.Get("online_mm_step2");
                    break;
                case 3:
                    m_currentText = Language.Get("online_mm_step3_host");
                    break;
                case 4:
                    m_currentText = Language.Get("online_mm_step3_guest");
                    break;
                case 5:
                    m_currentText = Language.Get("online_mm_step4");
                    break;
            }
        }
                   
    }

    void OnApplicationQuit()
    {
        if (smartFox != null && smartFox.IsConnected)
            smartFox.Disconnect();
    }

    void OnPopupTextUpdate()
    {
        // Ticks once a second until ResetSmartFox sets Dosconnected or the countdown has shown 00.
        // The 00 format pads, so 7 shows as 07; from 1 it shows 01, then 00, then stops
        // rescheduling.
        if (m_connection != eConnectionState.Dosconnected && m_countDown >= 0)
        {
            string text = m_currentText + "\n\n" + m_countDown.ToString("00");
            PopUpController.INSTANCE.UpdateInfoText(text);
            Invoke("OnPopupTextUpdate", 1 * Time.timeScale);
            m_countDown--;
        }
        // The input lock is released once the countdown reaches zero, even while the search is
        // still running.
        if (m_countDown <= 0)
        {
            UIManager.instance.ClearInputLock();
        }
    }

    void Log(string str)
    {
        UnityEngine.Debug.Log(str);
    }

    private void InitiateMatchMaking()
    {
        // Only Server and Client start anything; any other session mode leaves the user in the
        // lobby until the timeout.
        switch (CONST.SESSION_MODE)
        {
            case GameKitSessionMode.Server:
                CreateCustomRoom();
                break;
            case GameKitSessionMode.Client:
                JoinRoom();
                break;
        }
    }

    void FixedUpdate()
    {
        if (smartFox != null)
        {
            // SmartFox queues incoming events, and ProcessEvents dispatches them here, so every
            // handler below runs inside FixedUpdate on the main thread; while smartFox is null no
            // events are handled.
            smartFox.ProcessEvents();
        }
    }

    /// <summary>
    /// Called after a lost connection and by Cleanup. Setting Dosconnected also ends the popup
    /// countdown, and the next Connect or Connection access builds a new client.
    /// </summary>
    public void ResetSmartFox()
    {
        UIManager.instance.ClearInputLock();
        UnRegisterSmartFoxEvent();
        CancelInvoke("JoinRoom");
        CancelInvoke("SwithToLobby");
        smartFox = null;
        m_connection = eConnectionState.Dosconnected;
        Log("ResetSmartFox......");
    }

    public static void Cleanup()
    {
        // Unity's object truth test is false for a destroyed component as well as for null.
        if (mInstance)
        {
            mInstance.ResetSmartFox();
            Destroy(mInstance.gameObject);
            mInstance = null;
            Debug.Log("Online Connection Cleaned up");
        }
    }
    #endregion

    #region Reponse Handler 

    public void OnConnection(BaseEvent evt)
    {
        // Missing keys leave success false and the error empty, so a malformed event counts as a
        // failed connect, which only logs.
        bool success = false;
        if (evt.Params.ContainsKey("success"))
        {
            success = (bool)evt.Params["success"];
        }

        string error_msg = string.Empty;
        if (evt.Params.ContainsKey("error"))
        {
            error_msg = (string)evt.Params["error"];
        }

        Log("On Connection callback got: " + success + " (error : <" + error_msg + ">)");
        if (success)
        {
            UpdatePopupState(2);
            // Logs into the configured zone with an empty user name and password; OnLogin
            // continues the chain.
            smartFox.Send(new LoginRequest(string.Empty, string.Empty, zone));
        }
    }

    void OnConnectionLost(BaseEvent evt)
    {
        Log("OnConnectionLost");
        ResetSmartFox();
    }

    public void OnDebugMessage(BaseEvent evt)
    {
        string message = (string)evt.Params["message"];
        Log("[SFS DEBUG] " + message);
    }

    public void OnLogin(BaseEvent evt)
    {
        // An absent success key takes the else branch, so the chain goes on to UDP setup.
        if (evt.Params.Contains("success") && !(bool)evt.Params["success"])
        {

            string error = (string)evt.Params["errorMessage"];
            Log("Login error: " + error);
        }
        else
        {            
            Log("Logged in as " + CONST.SESSION_MODE);
            // UDP starts on the same host and port as the main connection; OnUdpInit continues.
            smartFox.InitUDP(serverName, serverPort);
        }
    }

    public void OnUdpInit(BaseEvent evt)
    {
        if ((bool)evt.Params["success"])
        {
            // A user in no room yet joins the lobby; if a last joined room is already set, this
            // only logs it.
            if (smartFox.LastJoinedRoom == null)
            {
                Log(GetType().ToString() + "-> Joining in The Lobby");
                smartFox.Send(new JoinRoomRequest("The Lobby"));
            }
            else
            {
                Log(GetType().ToString() + "-> " + smartFox.LastJoinedRoom.Name);
            }
        }
        else
        {
            Log("UDP init failed!");
        }
    }

    private void OnJoinRoom(BaseEvent evt)
    {
        Room room = (Room)evt.Params["room"];

        // Any room that is not a game room is treated as the lobby here.
        if (!room.IsGame)
        {
            Log("Joined to The Lobby as " + CONST.SESSION_MODE);
            if (isNewSession && SHOW_ACTIVITY)
            {
                InitiateMatchMaking();
            }
            else
            {
                Log("Session Disconnected! or SHOW_ACTIVITY = "+SHOW_ACTIVITY);
            }
        }
        else
        {
            Log("Joined to Game Room as " + CONST.SESSION_MODE);
        }
    }

    private void OnJoinRoomError(BaseEvent evt)
    {
        Log("Join Room Failure: " + (string)evt.Params["errorMessage"]);
        // A failed join ends the search the same way the timeout does.
        Disconnect();
    }

    public void OnCreateRoomError(BaseEvent evt)
    {
        string error = (string)evt.Params["error"];
        Log("Room creation error; the following error occurred: " + error);
        // A failed room creation also ends the search through Disconnect.
        Disconnect();
    }

    public void OnUserEnterRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];
        Room room = (Room)evt.Params["room"];
        
        UnityEngine.Debug.Log("Room: "+room.Name+" User: "+user.Name);

        // A visible game room reaching two users means the guest has arrived in the host's
        // two-seat room, so the host cancels the timeout and sends its player data first.
        if (CONST.SESSION_MODE == GameKitSessionMode.Server && room.IsGame && !room.IsHidden && room.UserCount == 2)
        {
            Log("Step 4: Send Server userinfo to Client");
            CancelInvoke("Disconnect");
            CancelInvoke("SwithToLobby");
            SendUserInfoRequest();
        }
    }

    private void OnUserLeaveRoom(BaseEvent evt)
    {
        User user = (User)evt.Params["user"];
        Room room = (Room)evt.Params["room"];
    }

    public void OnUserVariableUpdate(BaseEvent evt)
    {
        ArrayList changedVars = (ArrayList)evt.Params["changedVars"];
        SFSUser user = (SFSUser)evt.Params["user"];

        // Variables set by this same user are ignored unless ConnectionManager.USE_LOOP_BACK is
        // on, so each peer reacts only to the other's messages.
        if (user == smartFox.MySelf && !ConnectionManager.USE_LOOP_BACK)
        {
            return;
        }
        // The header variable names the message type, and the payload variable holds the JSON
        // player data or the scene name.
        string header = user.GetVariable(eMessageKeys.header.ToString()).GetStringValue();

        if (header == eMessageTag.player_config.ToString())
        {
            ConnectionManager.INSTANCE.m_remoteUserData = MiniJsonExtensions.hashtableFromJson(user.GetVariable(eMessageKeys.payload.ToString()).GetStringValue());
            // The client answers the host's data with its own. The host, which now holds both,
            // publishes the level as user variables and loads it after half a second.
            if (CONST.SESSION_MODE == GameKitSessionMode.Client)
            {
                CancelInvoke("Disconnect");
                CancelInvoke("SwithToLobby");
                SendUserInfoRequest();
            }
            else
            {
                List<UserVariable> vars = new List<UserVariable>();
                vars.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.level_info.ToString()));
                vars.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), m_levelToPlay));
                smartFox.Send(new SetUserVariablesRequest(vars));
                StartCoroutine(LoadLevelAfterWhile(m_levelToPlay));
            }
        }
        else if (header == eMessageTag.level_info.ToString())
        {
            // Both sides load the level here: the client takes the scene name from the payload and
            // derives the track from it, and the host uses its own m_levelToPlay.
            Log("Loading Game Level!");
            m_connection = eConnectionState.Connected;
            CancelInvoke("OnPopupTextUpdate");
            CancelInvoke("SwithToLobby");
            PopUpController.INSTANCE.HidePopup();
            if (CONST.SESSION_MODE == GameKitSessionMode.Client)
            {
                string level = user.GetVariable(eMessageKeys.payload.ToString()).GetStringValue();
                CONST.TRACK_TYPE = TRACKS.GetTrackFromSceneName(level);
                StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(level));
            }
            else
            {                
                StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(m_levelToPlay));
            }
        }
    }


    private void OnExtensionResponse(BaseEvent evt)
    {
        try
        {
            // Any exception, such as a missing key or absent parameters, is caught and logged, so
            // one bad message does not escape the handler.
            string cmd = (string)evt.Params["cmd"];
            ISFSObject dt = (SFSObject)evt.Params["params"];

            int id = dt.GetInt("id");

            // Responses whose id equals this user's id are dropped unless loop-back is on, as in
            // OnUserVariableUpdate.
            if (id == smartFox.MySelf.Id && !ConnectionManager.USE_LOOP_BACK)
            {
                return;
            }

            if (cmd == "userinfo")
            {
                HandleUserInfo(dt);
            }
            else if (cmd == "loadlevel")
            {
                HandleLevelLoading(dt);
            }
        }
        catch (System.Exception e)
        {
            UnityEngine.Debug.Log("Exception handling response: " + e.Message + " >>> " + e.StackTrace);
        }
    }

    /// <summary>
    /// Turns the local player's matchmaking data into JSON. The extension path sends it as
    /// sendUserInfo to the current room, and the other path publishes it as user variables tagged
    /// player_config.
    /// </summary>
    private void SendUserInfoRequest()
    {
        Hashtable payloadObj = GameManager.Instance.Player.GetMMSerializedData();
        if (USE_UDP)
        {
            Room room = smartFox.LastJoinedRoom;
            ISFSObject obj = new SFSObject();
            obj.PutUtfString(eMessageKeys.payload.ToString(), MiniJsonExtensions.toJson(payloadObj));
            ExtensionRequest req = new ExtensionRequest("sendUserInfo", obj, room);
            smartFox.Send(req);
        }
        else
        {
            List<UserVariable> vars = new List<UserVariable>();
            vars.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.player_config.ToString()));
            vars.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), MiniJsonExtensions.toJson(payloadObj)));
            smartFox.Send(new SetUserVariablesRequest(vars));
        }
    }
    
    /// <summary>
    /// Sends m_levelToPlay, which only CreateCustomRoom sets, along the same two paths as
    /// SendUserInfoRequest.
    /// </summary>
    private void SendLevelLoadingRequest()
    {
        if (USE_UDP)
        {
            Room room = smartFox.LastJoinedRoom;
            ISFSObject obj = new SFSObject();            
            obj.PutUtfString(eMessageKeys.payload.ToString(), m_levelToPlay);
            ExtensionRequest req = new ExtensionRequest("loadLevel", obj, room);
            smartFox.Send(req);
        }
        else
        {
            List<UserVariable> vars = new List<UserVariable>();
            vars.Add(new SFSUserVariable(eMessageKeys.header.ToString(), eMessageTag.level_info.ToString()));
            vars.Add(new SFSUserVariable(eMessageKeys.payload.ToString(), m_levelToPlay));
            smartFox.Send(new SetUserVariablesRequest(vars));
        }
    }

    /// <summary>
    /// Stores the other peer's player data on ConnectionManager. The client then stops its timeout
    /// and replies with its own data; the host shows the loading step, sends the level and loads
    /// it.
    /// </summary>
    private void HandleUserInfo(ISFSObject dt)
    {
        ISFSObject data = dt.GetSFSObject("data");
        string payload = data.GetUtfString(eMessageKeys.payload.ToString());
        UnityEngine.Debug.Log(payload);
        ConnectionManager.INSTANCE.m_remoteUserData = MiniJsonExtensions.hashtableFromJson(payload);
        if (CONST.SESSION_MODE == GameKitSessionMode.Client)
        {
            Log("Setp 5: Send Client user info back to server");
            CancelInvoke("Disconnect");
            CancelInvoke("SwithToLobby");
            SendUserInfoRequest();
        }
        else
        {
                Log("Setp 6: Send loading level info to client");                
                UpdatePopupState(5);
                SendLevelLoadingRequest();
                StartCoroutine(LoadLevelAfterWhile(m_levelToPlay));
        }
    }

    private void HandleLevelLoading(ISFSObject dt)
    {
        ISFSObject data = dt.GetSFSObject("data");
        string payload = data.GetUtfString(eMessageKeys.payload.ToString());
        UpdatePopupState(5);
        Log(CONST.SESSION_MODE + " Loading Game Level!");
        CancelInvoke("JoinRoom");
        CancelInvoke("SwithToLobby");
        
        if (m_connection != eConnectionState.Connected)                        // to avoid dupe call
        {
            m_connection = eConnectionState.Connected;
            CancelInvoke("OnPopupTextUpdate");            
            PopUpController.INSTANCE.HidePopup();
            // Only the client loads from this message; its listeners come off first, so no further
            // SmartFox events reach this object during the load.
            if (CONST.SESSION_MODE == GameKitSessionMode.Client)
            {
                CONST.TRACK_TYPE = TRACKS.GetTrackFromSceneName(payload);
                UnRegisterSmartFoxEvent();
                UnityEngine.Debug.Log(CONST.SESSION_MODE + " room: " + smartFox.LastJoinedRoom.Name);
                StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(payload));
            }
            else
            {
                Log("It should get call only for Client not for Server!");
            }
        }
        else
        {
            Log("Loading Bug due to dupe message token!");
        }
    }

    /// <summary>
    /// Host-side load: after half a second of scaled time it marks the session connected, closes
    /// the popup, removes the listeners and loads the level. This is the same end state
    /// HandleLevelLoading gives the client.
    /// </summary>
    private IEnumerator LoadLevelAfterWhile(string level)
    {
        yield return new WaitForSeconds(0.5f);
        m_connection = eConnectionState.Connected;
        CancelInvoke("OnPopupTextUpdate");
        PopUpController.INSTANCE.HidePopup();
        UnRegisterSmartFoxEvent();
        UnityEngine.Debug.Log(CONST.SESSION_MODE + " room: " + smartFox.LastJoinedRoom.Name);
        StartCoroutine(LevelLoading.INSTANCE.LoadLevelByName(level));
    }

    #endregion
}
