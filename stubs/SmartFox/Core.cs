// Stand-in for the SmartFox client's events (Sfs2X.Core): an event is a type name and its parameters,
// queued by the client and handed to the listeners in SmartFox.ProcessEvents.
using System.Collections;

namespace Sfs2X.Core
{
	public delegate void EventListenerDelegate(BaseEvent evt);

	public class BaseEvent
	{
		private string m_type;
		private Hashtable m_params;

		public BaseEvent(string type, Hashtable args)
		{
			m_type = type;
			m_params = args != null ? args : new Hashtable();
		}

		public string Type
		{
			get { return m_type; }
		}

		public Hashtable Params
		{
			get { return m_params; }
		}
	}

	public class SFSEvent : BaseEvent
	{
		public static readonly string CONNECTION = "connection";
		public static readonly string CONNECTION_LOST = "connectionLost";
		public static readonly string LOGIN = "login";
		public static readonly string UDP_INIT = "udpInit";
		public static readonly string ROOM_JOIN = "roomJoin";
		public static readonly string ROOM_JOIN_ERROR = "roomJoinError";
		public static readonly string ROOM_CREATION_ERROR = "roomCreationError";
		public static readonly string USER_ENTER_ROOM = "userEnterRoom";
		public static readonly string USER_EXIT_ROOM = "userExitRoom";
		public static readonly string USER_VARIABLES_UPDATE = "userVariablesUpdate";
		public static readonly string EXTENSION_RESPONSE = "extensionResponse";

		public SFSEvent(string type, Hashtable args) : base(type, args)
		{
		}
	}
}
