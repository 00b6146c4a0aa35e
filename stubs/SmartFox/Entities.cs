// Stand-in for the SmartFox client's rooms and users (Sfs2X.Entities): plain objects holding what the
// server last said about them.
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Variables;

namespace Sfs2X.Entities
{
	public interface Room
	{
		int Id { get; }
		string Name { get; }
		bool IsGame { get; }
		bool IsHidden { get; }
		int UserCount { get; }
	}

	public interface User
	{
		int Id { get; }
		string Name { get; }
		UserVariable GetVariable(string name);
	}

	public class SFSRoom : Room
	{
		private int m_id;
		private string m_name;
		internal bool m_isGame;
		internal int m_userCount;

		public SFSRoom(int id, string name)
		{
			m_id = id;
			m_name = name;
		}

		public int Id
		{
			get { return m_id; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public bool IsGame
		{
			get { return m_isGame; }
		}

		// The game server stand-in has no hidden rooms.
		public bool IsHidden
		{
			get { return false; }
		}

		public int UserCount
		{
			get { return m_userCount; }
		}
	}

	public class SFSUser : User
	{
		private int m_id;
		private string m_name;
		internal Dictionary<string, UserVariable> m_variables = new Dictionary<string, UserVariable>();

		public SFSUser(int id, string name)
		{
			m_id = id;
			m_name = name;
		}

		public int Id
		{
			get { return m_id; }
		}

		public string Name
		{
			get { return m_name; }
		}

		public UserVariable GetVariable(string name)
		{
			UserVariable variable;
			m_variables.TryGetValue(name, out variable);
			return variable;
		}
	}
}

namespace Sfs2X.Entities.Managers
{
	// The rooms of the zone the client knows of, in the order the server listed them.
	public class SFSRoomManager
	{
		internal List<Room> m_rooms = new List<Room>();

		public Room GetRoomByName(string name)
		{
			foreach (Room room in m_rooms)
				if (room.Name == name)
					return room;
			return null;
		}

		internal Room GetRoomById(int id)
		{
			foreach (Room room in m_rooms)
				if (room.Id == id)
					return room;
			return null;
		}

		public List<Room> GetRoomList()
		{
			return new List<Room>(m_rooms);
		}
	}
}
