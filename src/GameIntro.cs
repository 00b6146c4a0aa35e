/*
 * Runs the intro flyover over the GameObjects in GameController's IntroPointList, in order. For
 * each point, Camera.main is placed at the point's local transform and follows it while it spins
 * for spiningTime seconds. After the last point, or when the added TouchToSkip sends LaunchGame,
 * GameController gets StartSequence1, and this component and its TouchToSkip are destroyed.
 */
using UnityEngine;
using System.Collections;

public class GameIntro : MonoBehaviour {
	
	public float spiningTime = 10;

	System.Collections.ArrayList pointList;

	int currentIndex;
	int totalPoint;

	bool doSpining;
	float timeLeft;

	TouchToSkip tskp;
	bool updateValue = false;

	Transform t;

	// Use this for initialization
	void Start () 
	{
		tskp = gameObject.AddComponent<TouchToSkip>();
		tskp.targetListener = gameObject;
		tskp.targetMessage = "LaunchGame";
		
		pointList	= GameController.GetInstance().IntroPointList;
		totalPoint	= pointList.Count;
		
		SetNextPoint();
	}
	
	// Update is called once per frame
	void LateUpdate () 
	{
		if(doSpining)
		{
			timeLeft -= Time.deltaTime;
			
			if(timeLeft >= 0)
			{
				// Rotates the intro point's own transform, so the scene's point objects are left
				// turned.
				t.RotateAround(-Vector3.up,Time.deltaTime * Time.timeScale * 0.02f);
				
				Camera.main.transform.localPosition = t.localPosition;
				Camera.main.transform.localRotation = t.localRotation;
			}
			else
			{
				doSpining = false;
				SendMessage( "SetNextPoint",	SendMessageOptions.DontRequireReceiver );
			}
		}
	}
	
	void SetNextPoint()
	{
		timeLeft = spiningTime;

		// An empty list launches the game at once.
		if(currentIndex == totalPoint)
		{
			LaunchGame();
			return;
		}
		else
		{
			updateValue = true;
		}
		
		doSpining = true;
		t =  (pointList[currentIndex] as GameObject).transform;
		Camera.main.transform.localPosition = t.localPosition;
		Camera.main.transform.localRotation = t.localRotation;
	
		currentIndex++;
	}
	
	public void LaunchGame()
	{
		if (GameManager.Instance.PlayMode == ePlayMode.playmode_multiplayer)
		{
			GameController.GetInstance().SendSkipIntroRequest();
		}

		SkipIntro();
	}

	void SkipIntro()
	{
		GameController.GetInstance ().SendMessage ("StartSequence1");
		
		Destroy(tskp);
		Destroy(this);
	}
}
