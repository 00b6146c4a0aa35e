// Stand-in for the SmartFox game server the online game talks to: one zone (Driftmania2) with guest
// login, the lobby "The Lobby", game rooms the users create (removed once empty), user variables, the
// UDP init answered, and the game rooms' extension, which relays "sendUserInfo" as "userinfo",
// "loadLevel" as "loadlevel" and any other command under its own name to every user of the room, with
// the sender's id. Listens on 127.0.0.1 only. Wire format: one JSON object per line; a client request
// is {"cmd", "p", "seq"}, the server answers with messages {"t", ...} and ends each request with
// {"t":"ack","seq"} once every message it caused has been written.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

public class GameServer
{
	public const string Zone = "Driftmania2";
	public const string Lobby = "The Lobby";

	class Room
	{
		public int Id;
		public string Name;
		public bool IsGame;
		public int MaxUsers;
		public List<User> Users = new List<User>();
	}

	class User
	{
		public int Id;
		public string Name;
		public TcpClient Socket;
		public StreamWriter Writer;
		public Dictionary<string, string> Vars = new Dictionary<string, string>();
		public List<Room> Rooms = new List<Room>();
	}

	TcpListener m_listener;
	List<Room> m_rooms = new List<Room>();
	List<User> m_clients = new List<User>();
	int m_nextId = 1;
	object m_lock = new object();

	public int Port
	{
		get { return ((IPEndPoint)m_listener.LocalEndpoint).Port; }
	}

	public static void Main(string[] args)
	{
		GameServer server = new GameServer();
		server.Start(args.Length > 0 ? int.Parse(args[0]) : 9933);
		Console.WriteLine("Game server stand-in on 127.0.0.1:" + server.Port);
		Thread.Sleep(Timeout.Infinite);
	}

	/// <summary>Listens on 127.0.0.1 (port 0: any free port, see Port) and serves on background threads.</summary>
	public void Start(int port)
	{
		m_rooms.Add(new Room { Id = m_nextId++, Name = Lobby, IsGame = false, MaxUsers = int.MaxValue });
		m_listener = new TcpListener(IPAddress.Loopback, port);
		m_listener.Start();
		new Thread(Accept) { IsBackground = true }.Start();
	}

	public void Stop()
	{
		m_listener.Stop();
		lock (m_lock)
			foreach (User user in m_clients.ToArray())
				user.Socket.Close();
	}

	void Accept()
	{
		try
		{
			while (true)
			{
				TcpClient socket = m_listener.AcceptTcpClient();
				socket.NoDelay = true;
				User user = new User { Socket = socket, Writer = new StreamWriter(socket.GetStream(), new UTF8Encoding(false)) };
				lock (m_lock)
				{
					user.Id = m_nextId++;
					m_clients.Add(user);
					Send(user, new JsonObject { ["t"] = "token", ["token"] = Guid.NewGuid().ToString("N") });
				}
				new Thread(() => Serve(user)) { IsBackground = true }.Start();
			}
		}
		catch (Exception)
		{
			// The listener was stopped.
		}
	}

	void Serve(User user)
	{
		try
		{
			StreamReader reader = new StreamReader(user.Socket.GetStream(), Encoding.UTF8);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				JsonObject request = JsonNode.Parse(line).AsObject();
				lock (m_lock)
				{
					Handle(user, (string)request["cmd"], request["p"] as JsonObject ?? new JsonObject());
					Send(user, new JsonObject { ["t"] = "ack", ["seq"] = (int)request["seq"] });
				}
			}
		}
		catch (Exception)
		{
			// The connection closed.
		}
		lock (m_lock)
		{
			m_clients.Remove(user);
			foreach (Room room in user.Rooms.ToArray())
				Leave(user, room);
			SendRooms();
		}
		user.Socket.Close();
	}

	void Handle(User user, string cmd, JsonObject p)
	{
		switch (cmd)
		{
			case "login":
				if ((string)p["zoneName"] != Zone)
				{
					Send(user, new JsonObject { ["t"] = "login", ["ok"] = false, ["error"] = "Zone " + (string)p["zoneName"] + " does not exist" });
					break;
				}
				string name = (string)p["userName"];
				user.Name = string.IsNullOrEmpty(name) ? "Guest#" + user.Id : name;
				Send(user, new JsonObject { ["t"] = "login", ["ok"] = true, ["zone"] = Zone, ["user"] = Describe(user) });
				SendRooms();
				break;
			case "initUdp":
				Send(user, new JsonObject { ["t"] = "udpInit", ["ok"] = true });
				break;
			case "joinRoom":
			{
				JsonNode id = p["id"];
				Room room = id == null ? null : m_rooms.Find(r => id.GetValueKind() == System.Text.Json.JsonValueKind.String ? r.Name == (string)id : r.Id == (int)id);
				if (room == null)
					Send(user, new JsonObject { ["t"] = "joinError", ["error"] = "No such room: " + id });
				else if (room.Users.Contains(user))
					Send(user, new JsonObject { ["t"] = "joinError", ["error"] = "Already in room " + room.Name });
				else if (room.Users.Count >= room.MaxUsers)
					Send(user, new JsonObject { ["t"] = "joinError", ["error"] = "Room " + room.Name + " is full" });
				else
					Join(user, room, p["roomIdToLeave"]);
				break;
			}
			case "createRoom":
				if (m_rooms.Exists(r => r.Name == (string)p["name"]))
				{
					Send(user, new JsonObject { ["t"] = "createError", ["error"] = "Room " + (string)p["name"] + " already exists" });
					break;
				}
				Room created = new Room { Id = m_nextId++, Name = (string)p["name"], IsGame = (bool)p["isGame"], MaxUsers = (int)p["maxUsers"] };
				m_rooms.Add(created);
				if ((bool)p["autoJoin"])
					Join(user, created, p["roomIdToLeave"]);
				else
					SendRooms();
				break;
			case "leaveRoom":
			{
				Room room = RoomOf(user, p["roomId"]);
				if (room != null)
				{
					Leave(user, room);
					SendRooms();
				}
				break;
			}
			case "setUserVariables":
			{
				JsonObject changed = new JsonObject();
				foreach (KeyValuePair<string, JsonNode> v in (JsonObject)p["vars"])
				{
					user.Vars[v.Key] = (string)v.Value;
					changed[v.Key] = (string)v.Value;
				}
				List<User> told = new List<User> { user };
				foreach (Room room in user.Rooms)
					foreach (User other in room.Users)
						if (!told.Contains(other))
							told.Add(other);
				foreach (User other in told)
					Send(other, new JsonObject { ["t"] = "vars", ["user"] = Describe(user), ["changed"] = changed.DeepClone() });
				break;
			}
			case "extension":
			{
				// The game room's extension: the request, named for the client, goes to the room's users.
				Room room = RoomOf(user, p["roomId"]);
				if (room == null || !room.IsGame)
					break;
				string extCmd = (string)p["cmd"];
				string answer = extCmd == "sendUserInfo" ? "userinfo" : extCmd == "loadLevel" ? "loadlevel" : extCmd;
				foreach (User other in room.Users)
				{
					JsonObject data = new JsonObject { ["id"] = user.Id, ["data"] = p["params"] == null ? new JsonObject() : p["params"].DeepClone() };
					Send(other, new JsonObject { ["t"] = "ext", ["cmd"] = answer, ["params"] = data });
				}
				break;
			}
		}
	}

	void Join(User user, Room room, JsonNode roomIdToLeave)
	{
		Room left = RoomOf(user, roomIdToLeave);
		if (left != null)
			Leave(user, left);
		room.Users.Add(user);
		user.Rooms.Add(room);
		// The room list first, so the user counts are current when the join and enter arrive.
		SendRooms();
		JsonArray users = new JsonArray();
		foreach (User other in room.Users)
			users.Add(Describe(other));
		Send(user, new JsonObject { ["t"] = "join", ["room"] = room.Id, ["users"] = users });
		foreach (User other in room.Users)
			if (other != user)
				Send(other, new JsonObject { ["t"] = "userEnter", ["room"] = room.Id, ["user"] = Describe(user) });
	}

	void Leave(User user, Room room)
	{
		room.Users.Remove(user);
		user.Rooms.Remove(room);
		foreach (User other in room.Users)
			Send(other, new JsonObject { ["t"] = "userExit", ["room"] = room.Id, ["user"] = user.Id });
		if (room.IsGame && room.Users.Count == 0)
			m_rooms.Remove(room);
	}

	// The room with this id (null: none) among the user's rooms, or null.
	static Room RoomOf(User user, JsonNode id)
	{
		return id == null ? null : user.Rooms.Find(r => r.Id == (int)id);
	}

	// Every logged-in user keeps the zone's room list.
	void SendRooms()
	{
		JsonArray rooms = new JsonArray();
		foreach (Room room in m_rooms)
			rooms.Add(new JsonObject { ["id"] = room.Id, ["name"] = room.Name, ["isGame"] = room.IsGame, ["userCount"] = room.Users.Count });
		foreach (User user in m_clients)
			if (user.Name != null)
				Send(user, new JsonObject { ["t"] = "rooms", ["rooms"] = rooms.DeepClone() });
	}

	static JsonObject Describe(User user)
	{
		JsonObject vars = new JsonObject();
		foreach (KeyValuePair<string, string> v in user.Vars)
			vars[v.Key] = v.Value;
		return new JsonObject { ["id"] = user.Id, ["name"] = user.Name, ["vars"] = vars };
	}

	static void Send(User user, JsonObject message)
	{
		try
		{
			user.Writer.Write(message.ToJsonString() + "\n");
			user.Writer.Flush();
		}
		catch (Exception)
		{
			// The user's connection is gone; its reader cleans up.
		}
	}
}
