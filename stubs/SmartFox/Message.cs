// The SmartFox client stand-in's own wire message: a command name and its parameters. Each request
// becomes one; SmartFox.Send writes it to the game server as a JSON line.
using System.Collections;

namespace Sfs2X.Requests
{
	public class Message
	{
		private string m_command;
		private Hashtable m_params = new Hashtable();

		public Message(string command)
		{
			m_command = command;
		}

		public string Command
		{
			get { return m_command; }
		}

		public Hashtable Params
		{
			get { return m_params; }
		}
	}
}
