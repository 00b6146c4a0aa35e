/*
 * Keeps one scene-wide controller that builds AIPath components from source lists; GetInstance
 * returns null until Awake has run.
 */
using UnityEngine;
using System.Collections;

public class AIPathController : MonoBehaviour {
	ArrayList aiPathList = new ArrayList();
	
	public AIPathController(){
		
	}
	
	static AIPathController instance = null;
	public static AIPathController GetInstance(){
		return instance;
	}
	
	void Awake () {
		if(instance == null){
			instance = this;
		}else{
			Destroy(gameObject);
		}
	}
	
	public void AddNewAIPath(ArrayList sources){
		AIPath path = gameObject.AddComponent<AIPath>();
		path.BuildAIPath(sources);
		aiPathList.Add(path);
	}
	
	public AIPath GetAIPath(Transform aiCar){
		// Ignores aiCar and returns the first path built; throws if AddNewAIPath has not run yet.
		return aiPathList[0] as AIPath;
	}
}
