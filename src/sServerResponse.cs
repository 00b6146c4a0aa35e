using UnityEngine;

/// <summary>
/// What ServerManager hands a job's callback: the job's id, the finished request and how long it
/// took, in seconds.
/// </summary>
public struct sServerResponse
{
	public int m_jobId;
	public WWW m_requestedWWW;
	public float m_responseTime;
}
