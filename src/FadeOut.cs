//PURPOSE: FADE-OUT EFFECT ONLY
using UnityEngine;

public class FadeOut : MonoBehaviour {

	private UIButton canvus;
	public float fadeDuration = 1f;
	public bool doFading = true;
	private float timeLeft;
	private Color c;
	private float alpha;
	
	// Awake
	void Awake () {
		gameObject.transform.localScale = new Vector3(1,1,1);
		
		canvus		= gameObject.GetComponent<UIButton>();
	}
	
	// Use this for initialization
	void Start () {
		c = canvus.color;
		canvus.SetColor(new Color(c.r, c.g, c.b, 1));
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
			alpha = timeLeft/fadeDuration;
			alpha = Mathf.Clamp01(alpha);
			// Opacity falls from 1 to 0. Example: a duration of 1 with 0.5 s left gives 0.5.
			canvus.SetColor(new Color(c.r,c.g,c.b,alpha));
			}
			else{
				// Ends fully transparent and stops updating until StartFading is sent again.
				canvus.SetColor(new Color(c.r, c.g, c.b, 0));	
				doFading = false;
			}
		}
	}
}
