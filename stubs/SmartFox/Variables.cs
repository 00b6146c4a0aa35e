// Stand-in for the SmartFox client's user variables (Sfs2X.Entities.Variables): a name and a value.
namespace Sfs2X.Entities.Variables
{
	public interface UserVariable
	{
		string Name { get; }
		string GetStringValue();
	}

	public class SFSUserVariable : UserVariable
	{
		private string m_name;
		private object m_value;

		public SFSUserVariable(string name, object val)
		{
			m_name = name;
			m_value = val;
		}

		public string Name
		{
			get { return m_name; }
		}

		public string GetStringValue()
		{
			return m_value as string;
		}
	}
}
