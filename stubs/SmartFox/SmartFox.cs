// Stand-in for the SmartFox client (Sfs2X.SmartFox). Its shape follows the real client: requests are
// queued as wire messages (SmartFox2.Entities.Message) for the connection, and events are queued and
// handed to the listeners on the caller's thread in ProcessEvents. This stand-in has no connection to a
// game server yet: Connect reports a failed connection, so the client never gets connected and Send
// has nothing to send through.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Managers;
using Sfs2X.Logging;
using Sfs2X.Requests;
using SmartFox2.Entities;

namespace Sfs2X
{
	public class SmartFox
	{
		private bool m_debug;
		private bool m_isConnected;
		private bool m_isConnecting;
		private bool m_isJoining;
		private string m_currentZone;
		private string m_sessionToken;
		private User m_mySelf;
		private Room m_lastJoinedRoom;
		private SFSRoomManager m_roomManager = new SFSRoomManager();
		private Dictionary<string, List<EventListenerDelegate>> m_listeners = new Dictionary<string, List<EventListenerDelegate>>();
		private Dictionary<LogLevel, List<EventListenerDelegate>> m_logListeners = new Dictionary<LogLevel, List<EventListenerDelegate>>();
		// Filled by the connection's thread as well as this one, hence the lock.
		private Queue<BaseEvent> m_events = new Queue<BaseEvent>();
		private Queue<Message> m_outgoing = new Queue<Message>();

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
			List<EventListenerDelegate> list;
			if (!m_logListeners.TryGetValue(level, out list))
			{
				list = new List<EventListenerDelegate>();
				m_logListeners[level] = list;
			}
			list.Add(listener);
		}

		public void RemoveAllEventListeners()
		{
			m_listeners.Clear();
			m_logListeners.Clear();
		}

		public void Connect(string host, int port)
		{
			Log(LogLevel.DEBUG, "Connecting to " + host + ":" + port);
			// No connection to a game server in this stand-in yet: the attempt fails.
			Hashtable args = new Hashtable();
			args["success"] = false;
			args["error"] = "no connection to " + host + ":" + port + " in the SmartFox stand-in";
			Dispatch(new SFSEvent(SFSEvent.CONNECTION, args));
		}

		public void Disconnect()
		{
			if (!m_isConnected)
				return;
			m_isConnected = false;
			m_mySelf = null;
			m_currentZone = null;
			m_lastJoinedRoom = null;
			m_roomManager = new SFSRoomManager();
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
			Queue(request.Message);
		}

		public void ProcessEvents()
		{
			BaseEvent[] events;
			lock (m_events)
			{
				events = m_events.ToArray();
				m_events.Clear();
			}
			foreach (BaseEvent evt in events)
			{
				List<EventListenerDelegate> list = null;
				if (evt.Type == "logMessage")
					m_logListeners.TryGetValue((LogLevel)evt.Params["level"], out list);
				else
					m_listeners.TryGetValue(evt.Type, out list);
				if (list == null)
					continue;
				foreach (EventListenerDelegate listener in list.ToArray())
					listener(evt);
			}
		}

		private void Queue(Message message)
		{
			if (!m_isConnected)
			{
				Log(LogLevel.WARN, "Not connected: " + message.Command + " not sent");
				return;
			}
			lock (m_outgoing)
				m_outgoing.Enqueue(message);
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
			Dispatch(new BaseEvent("logMessage", args));
		}
	}
}
