/*
 * Animates this object's y scale between 2 and 1 over actionTime seconds. Awake triggers DoWideIn
 * (2 down to 1), DoWideOut runs 1 up to 2, and Update advances the active one until t reaches 1.
 */
using UnityEngine;

public class Cinematic : MonoBehaviour {

	public float actionTime = 3;
	
	bool doAction;
	float timeSum;
	float targetValue;
	bool wideIn = true;

	// Use this for initialization
	void Awake () {
		SendMessage( "DoWideIn",	SendMessageOptions.DontRequireReceiver );
	}
	
	// Update is called once per frame
	void Update () {

		if(doAction)
		{
			timeSum += Time.deltaTime;
			
			float t = timeSum / actionTime;
			t = Mathf.Clamp01(t);

			if(wideIn)
			{
				transform.localScale = new Vector3(transform.localScale.x, 2 - targetValue * t, 1);;
			}
			else
			{
				transform.localScale = new Vector3(transform.localScale.x, 1 + targetValue * t, 1);;
			}
			
			if(t == 1)
			{
				doAction = false;
			}

		}
		
	}

	public void DoWideIn()
	{
		doAction = true;

		wideIn = true;
		targetValue = 1.0f;
		timeSum = 0;

		transform.localScale = new Vector3(transform.localScale.x, 2, 1);
			
			
	}

	public void DoWideOut()
	{
		if(doAction)
		{
			// Reversing midway mirrors the elapsed time so the scale carries on from where it is:
			// with actionTime 3, one second into a wide-in (scale about 1.67) timeSum becomes 2,
			// giving 1 + 2/3.
			timeSum = actionTime - timeSum;
		}
		else
		{
			timeSum = 0;

			transform.localScale = new Vector3(transform.localScale.x, 1, 1);
		}
		targetValue = 1.0f;
		doAction = true;
		
		wideIn = false;
	}

}
