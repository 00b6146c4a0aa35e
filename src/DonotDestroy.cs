/*
 * Keeps this game object alive across scene loads from its Start call onward.
 */
using UnityEngine;

public class DonotDestroy : MonoBehaviour {
	void Start () {
		DontDestroyOnLoad(gameObject);
	}
}
