//PURPOSE: FADE-IN EFFECT ONLY
using UnityEngine;

public class FadeIn : MonoBehaviour {
	private UIButton canvus;
	public float fadeDuration = 1f;
	public bool doFading = true;	
	private float timeLeft;
	private Color c;
	private float alpha;
	
	void Awake(){
		
		gameObject.transform.localScale = new Vector3(1,1,1);
		canvus = gameObject.GetComponent<UIButton>();
	}
	void Start() {
		c = canvus.color;
		// Keeps the inspector's RGB but starts fully transparent.
		canvus.SetColor(new Color(c.r, c.g, c.b, 0));
		SendMessage("StartFading");
	}
	void StartFading(){
		c = canvus.color;
		doFading = true; 
		timeLeft = fadeDuration;
	}
	// Update is called once per frame	
	void Update () {
		if(doFading){
			timeLeft -= Time.deltaTime;
			if(timeLeft >= 0){
			// timeLeft counts down, so opacity rises. A duration of 1 with 0.25 s left gives 0.75.
			alpha = timeLeft/fadeDuration;
			alpha = Mathf.Clamp01(alpha);
			canvus.SetColor(new Color(c.r,c.g,c.b,1f - alpha));
			}
			else{
				// A frame that overshoots the end still leaves the button fully opaque before
				// fading stops.
				canvus.SetColor(new Color(c.r, c.g, c.b, 1));	
				doFading = false;
			}
		}
	}
}
