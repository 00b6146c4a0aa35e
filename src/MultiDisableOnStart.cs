/*
 * At start, finds each listed child by name under this object and deactivates it along with its
 * descendants; names not found are skipped.
 */
using UnityEngine;

public class MultiDisableOnStart : MonoBehaviour
{
	
    public string[] m_disabledGameObjects = { "car_col", "headlights", 
								"headbeams", "brakelights", "reverselights"};

    void Start()
    {
        foreach (string obj in m_disabledGameObjects)
        {
            GameObject go = GameUtil.FindChildByName(gameObject, obj);
            if (go)
            {
                go.SetActiveRecursively(false);
            }
        }
    }
}
