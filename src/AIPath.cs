/*
 * Stores, by reference, the checkpoint list that AICar walks in order, wrapping back to the first.
 */
using System.Collections;


/// <summary>
/// Waypoint circuit.
/// </summary>
public class AIPath : UnityEngine.MonoBehaviour
{
    public ArrayList checkPoints;

    public void BuildAIPath(ArrayList source)
    {
        checkPoints = source;
    }

}
