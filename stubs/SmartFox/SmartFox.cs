// Stand-in for the SmartFox client (Sfs2X.SmartFox), talking over TCP to the game server stand-in
// (stubs/servers/GameServer) in JSON lines: each request is written as a wire message
// (Message) {"cmd", "p", "seq"}; the server's messages are read on a background
// thread and queued, and ProcessEvents, on the game's thread, applies them (user, rooms, variables) and
// hands the events to the listeners. It connects only to this machine (127.0.0.1, localhost): any other
// address fails as an unreachable server. ProcessEvents first waits (up to a second) until the server
// has answered the connect and every request sent, so a game's own steps follow its frames. While
// connected it also keeps the game's clock from running ahead of the wall clock, as on a device, so
// that both ends of a match count the same seconds; a test that drives both ends in one process turns
// that off (PaceToWallClock = false).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Managers;
using Sfs2X.Entities.Variables;
using Sfs2X.Logging;
using Sfs2X.Requests;

namespace Sfs2X
{
	public class SmartFox
	{
		public static bool PaceToWallClock = true;

		private bool m_debug;
		private bool m_isConnected;
		private bool m_isConnecting;
		private bool m_isJoining;
		private string m_currentZone;
		private string m_sessionToken;
		private User m_mySelf;
		private Room m_lastJoinedRoom;
		private SFSRoomManager m_roomManager = new SFSRoomManager();
		private Dictionary<int, SFSUser> m_users = new Dictionary<int, SFSUser>();
		// By event type; a log level's listeners under LogEventType(level).
		private Dictionary<string, List<EventListenerDelegate>> m_listeners = new Dictionary<string, List<EventListenerDelegate>>();
		// Filled by the connection's thread as well as this one, hence the lock.
		private Queue<BaseEvent> m_events = new Queue<BaseEvent>();
		private Queue<JsonObject> m_incoming = new Queue<JsonObject>();
		private TcpClient m_socket;
		private StreamWriter m_writer;
		private bool m_connectPending;
		private int m_sent;
		private int m_answered;
		private Stopwatch m_wallClock;
		private double m_lastWallClock;
		private float m_lastGameClock;

		public SmartFox(bool debug)
		{
			m_debug = debug;
		}

		public bool IsConnected
		{
			get { return m_isConnected; }
		}

		public bool IsConnecting
		{
			get { return m_isConnecting; }
		}

		public bool IsJoining
		{
			get { return m_isJoining; }
		}

		public string CurrentZone
		{
			get { return m_currentZone; }
		}

		public string SessionToken
		{
			get { return m_sessionToken; }
		}

		public User MySelf
		{
			get { return m_mySelf; }
		}

		public Room LastJoinedRoom
		{
			get { return m_lastJoinedRoom; }
		}

		public SFSRoomManager RoomManager
		{
			get { return m_roomManager; }
		}

		public void AddEventListener(string eventType, EventListenerDelegate listener)
		{
			List<EventListenerDelegate> list;
			if (!m_listeners.TryGetValue(eventType, out list))
			{
				list = new List<EventListenerDelegate>();
				m_listeners[eventType] = list;
			}
			list.Add(listener);
		}

		public void AddLogListener(LogLevel level, EventListenerDelegate listener)
		{
			AddEventListener(LogEventType(level), listener);
		}

		public void RemoveAllEventListeners()
		{
			m_listeners.Clear();
		}

		public void Connect(string host, int port)
		{
			Log(LogLevel.DEBUG, "Connecting to " + host + ":" + port);
			if (host != "127.0.0.1" && host != "localhost")
			{
				Hashtable args = new Hashtable();
				args["success"] = false;
				args["error"] = host + ":" + port + " is unreachable: the SmartFox stand-in connects only to this machine";
				Dispatch(new SFSEvent(SFSEvent.CONNECTION, args));
				return;
			}
			m_isConnecting = true;
			m_connectPending = true;
			m_socket = new TcpClient();
			TcpClient socket = m_socket;
			new Thread(() => Read(socket, host, port)) { IsBackground = true }.Start();
		}

		public void Disconnect()
		{
			if (!m_isConnected)
				return;
			Close();
			Hashtable args = new Hashtable();
			args["reason"] = "manual";
			Dispatch(new SFSEvent(SFSEvent.CONNECTION_LOST, args));
		}

		// The game server answers the UDP init over the connection, as UDP_INIT.
		public void InitUDP(string udpHost, int udpPort)
		{
			Message message = new Message("initUdp");
			message.Params["host"] = udpHost;
			message.Params["port"] = udpPort;
			Queue(message);
		}

		public void Send(IRequest request)
		{
			if (request is JoinRoomRequest || (request is CreateRoomRequest && (bool)request.Message.Params["autoJoin"]))
				m_isJoining = m_isConnected;
			Queue(request.Message);
		}

		public void ProcessEvents()
		{
			JsonObject[] incoming;
			lock (m_incoming)
			{
				DateTime deadline = DateTime.UtcNow.AddSeconds(1);
				while ((m_connectPending || m_answered < m_sent) && DateTime.UtcNow < deadline)
					Monitor.Wait(m_incoming, deadline - DateTime.UtcNow);
				incoming = m_incoming.ToArray();
				m_incoming.Clear();
			}
			foreach (JsonObject message in incoming)
				Apply(message);
			if (m_isConnected && PaceToWallClock)
			{
				// The game's time since the last call, less the wall clock's; after a pause (no
				// calls while the game's time stood still) it catches up at most a tenth of a second.
				double ahead = (UnityEngine.Time.unscaledTime - m_lastGameClock) - (m_wallClock.Elapsed.TotalSeconds - m_lastWallClock);
				if (ahead > 0)
					Thread.Sleep(TimeSpan.FromSeconds(Math.Min(ahead, 0.1)));
				m_lastGameClock = UnityEngine.Time.unscaledTime;
				m_lastWallClock = m_wallClock.Elapsed.TotalSeconds;
			}

			BaseEvent[] events;
			lock (m_events)
			{
				events = m_events.ToArray();
				m_events.Clear();
			}
			foreach (BaseEvent evt in events)
			{
				List<EventListenerDelegate> list;
				if (!m_listeners.TryGetValue(evt.Type, out list))
					continue;
				foreach (EventListenerDelegate listener in list.ToArray())
					listener(evt);
			}
		}

		// The connection's thread: connects, then queues each line the server sends.
		private void Read(TcpClient socket, string host, int port)
		{
			try
			{
				socket.NoDelay = true;
				socket.Connect(host, port);
				StreamReader reader = new StreamReader(socket.GetStream(), Encoding.UTF8);
				string line;
				while ((line = reader.ReadLine()) != null)
				{
					JsonObject message = JsonNode.Parse(line).AsObject();
					lock (m_incoming)
					{
						if ((string)message["t"] == "ack")
							m_answered = Math.Max(m_answered, (int)message["seq"]);
						else
							m_incoming.Enqueue(message);
						m_connectPending = false;
						Monitor.PulseAll(m_incoming);
					}
				}
				Incoming(socket, new JsonObject { ["t"] = "lost" });
			}
			catch (Exception e)
			{
				Incoming(socket, new JsonObject { ["t"] = m_connectPending ? "refused" : "lost", ["error"] = e.Message });
			}
		}

		// The end of a connection, unless a newer one has replaced it.
		private void Incoming(TcpClient socket, JsonObject message)
		{
			lock (m_incoming)
			{
				if (socket == m_socket)
					m_incoming.Enqueue(message);
				m_connectPending = false;
				Monitor.PulseAll(m_incoming);
			}
		}

		// Applies one server message, on the game's thread, and queues the event it makes.
		private void Apply(JsonObject message)
		{
			Hashtable args = new Hashtable();
			switch ((string)message["t"])
			{
				case "token":
					m_isConnecting = false;
					m_isConnected = true;
					m_sessionToken = (string)message["token"];
					m_writer = new StreamWriter(m_socket.GetStream(), new UTF8Encoding(false));
					m_wallClock = Stopwatch.StartNew();
					m_lastWallClock = 0;
					m_lastGameClock = UnityEngine.Time.unscaledTime;
					args["success"] = true;
					Dispatch(new SFSEvent(SFSEvent.CONNECTION, args));
					break;
				case "refused":
					m_isConnecting = false;
					m_socket = null;
					args["success"] = false;
					args["error"] = (string)message["error"];
					Dispatch(new SFSEvent(SFSEvent.CONNECTION, args));
					break;
				case "lost":
					if (!m_isConnected)
						break;
					Close();
					args["reason"] = "unknown";
					Dispatch(new SFSEvent(SFSEvent.CONNECTION_LOST, args));
					break;
				case "login":
					args["success"] = (bool)message["ok"];
					if ((bool)message["ok"])
					{
						m_currentZone = (string)message["zone"];
						m_mySelf = UserFrom((JsonObject)message["user"]);
						args["user"] = m_mySelf;
					}
					else
						args["errorMessage"] = (string)message["error"];
					Dispatch(new SFSEvent(SFSEvent.LOGIN, args));
					break;
				case "udpInit":
					args["success"] = (bool)message["ok"];
					Dispatch(new SFSEvent(SFSEvent.UDP_INIT, args));
					break;
				case "rooms":
					List<Room> rooms = new List<Room>();
					foreach (JsonNode node in (JsonArray)message["rooms"])
					{
						SFSRoom room = (SFSRoom)m_roomManager.GetRoomById((int)node["id"]) ?? new SFSRoom((int)node["id"], (string)node["name"]);
						room.m_isGame = (bool)node["isGame"];
						room.m_userCount = (int)node["userCount"];
						rooms.Add(room);
					}
					m_roomManager.m_rooms = rooms;
					break;
				case "join":
					m_isJoining = false;
					foreach (JsonNode node in (JsonArray)message["users"])
						UserFrom((JsonObject)node);
					m_lastJoinedRoom = m_roomManager.GetRoomById((int)message["room"]);
					args["room"] = m_lastJoinedRoom;
					Dispatch(new SFSEvent(SFSEvent.ROOM_JOIN, args));
					break;
				case "joinError":
					m_isJoining = false;
					args["errorMessage"] = (string)message["error"];
					Dispatch(new SFSEvent(SFSEvent.ROOM_JOIN_ERROR, args));
					break;
				case "createError":
					m_isJoining = false;
					args["error"] = (string)message["error"];
					Dispatch(new SFSEvent(SFSEvent.ROOM_CREATION_ERROR, args));
					break;
				case "userEnter":
					args["user"] = UserFrom((JsonObject)message["user"]);
					args["room"] = m_roomManager.GetRoomById((int)message["room"]);
					Dispatch(new SFSEvent(SFSEvent.USER_ENTER_ROOM, args));
					break;
				case "userExit":
					SFSUser gone;
					m_users.TryGetValue((int)message["user"], out gone);
					args["user"] = gone;
					args["room"] = m_roomManager.GetRoomById((int)message["room"]);
					Dispatch(new SFSEvent(SFSEvent.USER_EXIT_ROOM, args));
					break;
				case "vars":
					// The user's description already holds the new values.
					SFSUser user = UserFrom((JsonObject)message["user"]);
					ArrayList changed = new ArrayList();
					foreach (KeyValuePair<string, JsonNode> v in (JsonObject)message["changed"])
						changed.Add(v.Key);
					args["user"] = user;
					args["changedVars"] = changed;
					Dispatch(new SFSEvent(SFSEvent.USER_VARIABLES_UPDATE, args));
					break;
				case "ext":
					args["cmd"] = (string)message["cmd"];
					args["params"] = ObjectFrom((JsonObject)message["params"]);
					Dispatch(new SFSEvent(SFSEvent.EXTENSION_RESPONSE, args));
					break;
			}
		}

		// One SFSUser per id, so the same user is the same object (MySelf included).
		private SFSUser UserFrom(JsonObject node)
		{
			SFSUser user;
			if (!m_users.TryGetValue((int)node["id"], out user))
			{
				user = new SFSUser((int)node["id"], (string)node["name"]);
				m_users[user.Id] = user;
			}
			foreach (KeyValuePair<string, JsonNode> v in (JsonObject)node["vars"])
				user.m_variables[v.Key] = new SFSUserVariable(v.Key, (string)v.Value);
			return user;
		}

		private static SFSObject ObjectFrom(JsonObject node)
		{
			SFSObject obj = new SFSObject();
			foreach (KeyValuePair<string, JsonNode> v in node)
			{
				if (v.Value is JsonObject)
					obj.m_data[v.Key] = ObjectFrom((JsonObject)v.Value);
				else if (v.Value.GetValueKind() == System.Text.Json.JsonValueKind.Number)
					obj.m_data[v.Key] = (int)v.Value;
				else
					obj.m_data[v.Key] = (string)v.Value;
			}
			return obj;
		}

		private static JsonNode JsonFrom(object value)
		{
			if (value is Hashtable)
			{
				JsonObject obj = new JsonObject();
				foreach (DictionaryEntry e in (Hashtable)value)
					obj[(string)e.Key] = JsonFrom(e.Value);
				return obj;
			}
			if (value is SFSObject)
				return JsonFrom(((SFSObject)value).m_data);
			if (value is string)
				return JsonValue.Create((string)value);
			if (value is int)
				return JsonValue.Create((int)value);
			if (value is bool)
				return JsonValue.Create((bool)value);
			return null;
		}

		private void Queue(Message message)
		{
			if (!m_isConnected)
			{
				Log(LogLevel.WARN, "Not connected: " + message.Command + " not sent");
				return;
			}
			JsonObject wire = new JsonObject { ["cmd"] = message.Command, ["p"] = JsonFrom(message.Params), ["seq"] = ++m_sent };
			try
			{
				m_writer.Write(wire.ToJsonString() + "\n");
				m_writer.Flush();
			}
			catch (Exception)
			{
				// The connection is gone; the reading thread reports it.
				lock (m_incoming)
					m_answered = m_sent;
			}
		}

		private void Close()
		{
			m_isConnected = false;
			m_isJoining = false;
			m_mySelf = null;
			m_currentZone = null;
			m_lastJoinedRoom = null;
			m_roomManager = new SFSRoomManager();
			m_users.Clear();
			lock (m_incoming)
				m_answered = m_sent;
			m_socket.Close();
		}

		private void Dispatch(BaseEvent evt)
		{
			lock (m_events)
				m_events.Enqueue(evt);
		}

		private void Log(LogLevel level, string message)
		{
			if (!m_debug && level == LogLevel.DEBUG)
				return;
			Hashtable args = new Hashtable();
			args["level"] = level;
			args["message"] = message;
			Dispatch(new BaseEvent(LogEventType(level), args));
		}

		private static string LogEventType(LogLevel level)
		{
			return "logMessage." + level;
		}
	}
}
