using UnityEngine;

/// <summary>
/// The score and e-mail web service. Each request posts its data with the service's key and
/// password to the URL given, as a ServerJob; the callback gets the reply (sServerResponse) when it
/// comes. The requests run on NetController; without one a request fails at once (no reply).
/// </summary>
public class ServerManager
{
	public delegate void ServerCallback( sServerResponse response );

	private static ServerManager instance = null;

	public static ServerManager INSTANCE
	{
		get
		{
			if( instance == null )
			{
				instance = new ServerManager();
			}
			return instance;
		}
	}

	public ServerJob UpdateLeaderBoard( string data, ServerCallback callBack, string url, string key, string password )
	{
		return Post( data, callBack, url, key, password );
	}

	public ServerJob UpdateEmail( string data, ServerCallback callBack, string url, string key, string password )
	{
		return Post( data, callBack, url, key, password );
	}

	private ServerJob Post( string data, ServerCallback callBack, string url, string key, string password )
	{
		ServerJob job = new ServerJob( callBack );

		NetController net = NetController.GetInstance();
		if( net == null )
		{
			job.OnDone( null );
			return job;
		}

		WWWForm form = new WWWForm();
		form.AddField( "data", data );
		form.AddField( "key", key );
		form.AddField( "password", password );

		net.StartCoroutine( net.Call( new WWW( url, form ), job.OnDone ) );
		return job;
	}
}

/// <summary>
/// One request to the web service. Its JobId tells its reply from the replies to earlier requests;
/// RemoveCallBack drops the reply (a screen that is closing).
/// </summary>
public class ServerJob
{
	private static int s_lastJobId = 0;

	public int JobId;

	private ServerManager.ServerCallback m_callBack;
	private float m_startTime;

	public ServerJob( ServerManager.ServerCallback callBack )
	{
		JobId = ++s_lastJobId;
		m_callBack = callBack;
		m_startTime = Time.time;
	}

	public void RemoveCallBack()
	{
		m_callBack = null;
	}

	/// <summary>
	/// www is the finished request, or null when none could be sent.
	/// </summary>
	public void OnDone( WWW www )
	{
		if( m_callBack == null )
		{
			return;
		}

		sServerResponse response = new sServerResponse();
		response.m_jobId = JobId;
		response.m_requestedWWW = www;
		response.m_responseTime = Time.time - m_startTime;
		m_callBack( response );
	}
}
