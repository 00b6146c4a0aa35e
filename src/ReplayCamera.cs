/*
 * Replay cameras form a chain through the PreviousCamera and NextCamera setters. GetClosestCamera
 * returns the neighbour in the travel direction if it is nearer to reference than this camera,
 * otherwise this one, so a caller moves at most one camera per call.
 */
using UnityEngine;

public class ReplayCamera : MonoBehaviour 
{
	private ReplayCamera m_prevCamera		= null;
	private ReplayCamera m_nextCamera		= null;

	/** Setter */
	public ReplayCamera PreviousCamera 		{ set{ m_prevCamera				= value; } }
	public ReplayCamera NextCamera 			{ set{ m_nextCamera				= value; } }

	/** Methods */

	public ReplayCamera GetClosestCamera(Transform reference, bool isForward)
	{
		float plrCamCurrentDist		= Vector3.Distance(GetComponent<Camera>().transform.position, reference.position);
		if (isForward)
		{
			float plrCamNextDist	= Vector3.Distance(m_nextCamera.GetComponent<Camera>().transform.position, reference.position);
			if (plrCamNextDist < plrCamCurrentDist)
				return m_nextCamera;
		}
		else
		{
			float plrCamPrevDist	= Vector3.Distance(m_prevCamera.GetComponent<Camera>().transform.position, reference.position);
			if (plrCamPrevDist < plrCamCurrentDist)
				return m_prevCamera;
		}

		return this;
	}
}
