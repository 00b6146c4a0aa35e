// Stand-in for the SmartFox client's data objects (Sfs2X.Entities.Data): typed values by key.
using System.Collections;

namespace Sfs2X.Entities.Data
{
	public interface ISFSObject
	{
		int GetInt(string key);
		string GetUtfString(string key);
		ISFSObject GetSFSObject(string key);
		void PutUtfString(string key, string val);
	}

	public class SFSObject : ISFSObject
	{
		internal Hashtable m_data = new Hashtable();

		public int GetInt(string key)
		{
			return System.Convert.ToInt32(m_data[key]);
		}

		public string GetUtfString(string key)
		{
			return (string)m_data[key];
		}

		public ISFSObject GetSFSObject(string key)
		{
			return (ISFSObject)m_data[key];
		}

		public void PutUtfString(string key, string val)
		{
			m_data[key] = val;
		}
	}
}
