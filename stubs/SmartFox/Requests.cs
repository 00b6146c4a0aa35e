// Stand-in for the SmartFox client's requests (Sfs2X.Requests): each one is turned into a wire message
// (Message) that SmartFox.Send queues for the server.
using System.Collections.Generic;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Requests
{
	public interface IRequest
	{
		Message Message { get; }
	}

	public class BaseRequest : IRequest
	{
		private Message m_message;

		protected BaseRequest(string command)
		{
			m_message = new Message(command);
		}

		public Message Message
		{
			get { return m_message; }
		}
	}

	public class LoginRequest : BaseRequest
	{
		public LoginRequest(string userName, string password, string zoneName) : base("login")
		{
			Message.Params["userName"] = userName;
			Message.Params["password"] = password;
			Message.Params["zoneName"] = zoneName;
		}
	}

	public class JoinRoomRequest : BaseRequest
	{
		public JoinRoomRequest(object id) : this(id, null, null)
		{
		}

		// id is a room id (int) or a room name (string).
		public JoinRoomRequest(object id, string pass, int? roomIdToLeave) : base("joinRoom")
		{
			Message.Params["id"] = id;
			Message.Params["pass"] = pass;
			Message.Params["roomIdToLeave"] = roomIdToLeave;
		}
	}

	public class LeaveRoomRequest : BaseRequest
	{
		public LeaveRoomRequest(Room room) : base("leaveRoom")
		{
			Message.Params["roomId"] = room != null ? (object)room.Id : null;
		}
	}

	public class RoomExtension
	{
		private string m_id;
		private string m_className;

		public RoomExtension(string id, string className)
		{
			m_id = id;
			m_className = className;
		}

		public string Id
		{
			get { return m_id; }
		}

		public string ClassName
		{
			get { return m_className; }
		}
	}

	public class RoomSettings
	{
		private string m_name;

		public string GroupId;
		public bool IsGame;
		public int MaxUsers;
		public int MaxSpectators;
		public RoomExtension Extension;

		public RoomSettings(string name)
		{
			m_name = name;
		}

		public string Name
		{
			get { return m_name; }
		}
	}

	public class CreateRoomRequest : BaseRequest
	{
		public CreateRoomRequest(RoomSettings settings, bool autoJoin, Room roomToLeave) : base("createRoom")
		{
			Message.Params["name"] = settings.Name;
			Message.Params["groupId"] = settings.GroupId;
			Message.Params["isGame"] = settings.IsGame;
			Message.Params["maxUsers"] = settings.MaxUsers;
			Message.Params["maxSpectators"] = settings.MaxSpectators;
			Message.Params["extensionId"] = settings.Extension != null ? settings.Extension.Id : null;
			Message.Params["extensionClass"] = settings.Extension != null ? settings.Extension.ClassName : null;
			Message.Params["autoJoin"] = autoJoin;
			Message.Params["roomIdToLeave"] = roomToLeave != null ? (object)roomToLeave.Id : null;
		}
	}

	public class SetUserVariablesRequest : BaseRequest
	{
		public SetUserVariablesRequest(List<UserVariable> userVariables) : base("setUserVariables")
		{
			System.Collections.Hashtable vars = new System.Collections.Hashtable();
			foreach (UserVariable variable in userVariables)
				vars[variable.Name] = variable.GetStringValue();
			Message.Params["vars"] = vars;
		}
	}

	public class ExtensionRequest : BaseRequest
	{
		public ExtensionRequest(string extCmd, ISFSObject parameters, Room room) : base("extension")
		{
			Message.Params["cmd"] = extCmd;
			Message.Params["params"] = parameters;
			Message.Params["roomId"] = room != null ? (object)room.Id : null;
		}
	}
}
