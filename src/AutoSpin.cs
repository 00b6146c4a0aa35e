/*
 * Spins the object about m_spinAxis at m_spinSpeed degrees per second, starting from the local
 * rotation it had at Awake.
 */
using UnityEngine;
using dfs;
using Sfs2X.Entities;

public class AutoSpin : MonoBehaviour
{
	#region Inspector
	[SerializeField]
	private Vector3 m_spinAxis = Vector3.up;
	[SerializeField]
	private float m_spinSpeed = 1f;
	#endregion

	#region private members
	private Vector3 m_originalRotation = Vector3.zero;
	private float m_deltaTime;
	#endregion

	void Awake()
	{
		m_originalRotation = transform.localEulerAngles;
	}

	void Update()
	{
		m_deltaTime += Time.deltaTime;
		// The angles are rebuilt each frame from the start rotation plus total elapsed time rather
		// than added to the previous frame's angles.
		transform.localEulerAngles = (m_originalRotation + m_deltaTime * m_spinSpeed * m_spinAxis);
	}
}
