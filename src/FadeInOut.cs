/*
 * Fades this object's UIButton from opaque white to transparent over three seconds with an iTween
 * value tween. Each interpolated color goes through updateFromValueColor, and the object destroys
 * itself when the tween completes.
 */
using UnityEngine;

public class FadeInOut : MonoBehaviour {

	UIButton canvus;
	private float simulationTime = 3;
	
	// Awake
	void Awake () {
		gameObject.transform.localScale = new Vector3(1,1,1);
		
		canvus		= gameObject.GetComponent<UIButton>();
	}
	
	void Start() {
		canvus.SetColor(new Color(1.0f, 1.0f, 1.0f, 1.0f));
		iTween.ValueTo(gameObject, iTween.Hash("from", new Color(1.0f,1.0f,1.0f,1.0f), "to", new Color(1.0f,1.0f,1.0f,0.0f), "onupdatetarget", gameObject, "onupdate", "updateFromValueColor", "oncompletetarget", gameObject, "oncomplete", "oncompleteparams", "time", simulationTime, "easetype", "easeInOutSine"));
	}
	
	void updateFromValueColor(Color color) {
		canvus.SetColor(color);
	}
	
	/// <summary>
	/// The tween hash names this method as its oncomplete callback, so renaming it stops the
	/// self-destroy.
	/// </summary>
	void oncompleteparams() {
		Destroy(gameObject);
	}
}
