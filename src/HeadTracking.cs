/*
 * Start copies TargetHeadPosition into currentHeadPosition and keeps a carController found in the
 * scene. LateUpdate is empty, so the tuning fields have no effect within this class.
 */
using UnityEngine;

public class HeadTracking : MonoBehaviour
{
	public float ScreenDistance   = 12;
	public float PerspectiveScale = 0.7f;
	public float Smoothing        = 0.04f;
	public Transform HeadPosOverride;

	public Vector3 TargetHeadPosition;
	public Vector3 currentHeadPosition;
	public float trackingController;

	private carController playerRef;


	
	//============================================================================================================

	void Start()
	{
		currentHeadPosition	= TargetHeadPosition;
		playerRef = FindObjectOfType<carController> ();
	}

	//============================================================================================================

	void LateUpdate()
	{
    }
}
