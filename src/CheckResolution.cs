/*
 * Prints the screen's pixel width and height, as WIDTHxHEIGHT, once at start.
 */
using UnityEngine;

public class CheckResolution : MonoBehaviour {
	void Start () {
	print(Screen.width+"x"+Screen.height);
	}
}
