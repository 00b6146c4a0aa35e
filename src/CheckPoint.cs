using UnityEngine;

/// <summary>
/// One of the track's direction checkpoints. GameController links each one to its neighbours and
/// gives it the direction of the track there; the cars measure their line and heading against it.
/// </summary>
public class CheckPoint : MonoBehaviour
{
	public CheckPoint prevCheckpoint;
	public CheckPoint nextCheckPoint;
	public Vector3 trackDirection;
}
