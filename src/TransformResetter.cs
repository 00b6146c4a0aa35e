/*
 * Saves the object's local rotation and position when Start runs, and ResetTransform puts both
 * back to those saved values.
 */
using UnityEngine;

public class TransformResetter : MonoBehaviour
{
	private Quaternion m_initRot;
	
	private Vector3 m_initPos;
	
	// initiailze the rotation---cuz it gets messed up
	private void Start ()
	{
		m_initRot = gameObject.transform.localRotation;
		m_initPos = gameObject.transform.localPosition;		
	}
	
	public void ResetTransform ()
	{
		gameObject.transform.localRotation = m_initRot;
		
		gameObject.transform.localPosition = m_initPos;
	}
}
