/*
 * Keeps one persistent on-screen log: the first instance survives scene loads, later duplicates
 * destroy themselves, and each logged line is appended to a GUIText on the same object.
 */
using UnityEngine;

public class Logger : MonoBehaviour 
{
	string logString = string.Empty;
	
	static Logger instance = null;
	
    public void Awake()
    {
        if (instance == null)
        {
            instance = this;
            DontDestroyOnLoad(gameObject);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public static Logger GetInstance()
    {
        return Logger.instance;
    }
	
	public void LogInfo(string info)
	{
		logString = logString +info+"\n";
		GetComponent<GUIText>().text = logString;
	}
	
	public void ClearLog()
	{
		logString = string.Empty;
		GetComponent<GUIText>().text = logString;
	}
}
