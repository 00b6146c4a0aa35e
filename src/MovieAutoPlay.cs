/*
 * An empty component: it adds no fields or behavior.
 */
using UnityEngine;

public class MovieAutoPlay : MonoBehaviour {
}
