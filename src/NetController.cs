/*
 * Runs WWW requests as coroutines through one persistent instance, passes each finished request to
 * a callback, and lets the request in flight be disposed.
 */
using System.Collections;
using UnityEngine;

public class NetController : MonoBehaviour
{
    public delegate void Callback(WWW www);

    private static NetController instance = null;

    private WWW currentRequest;

    private void Awake()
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

    public static NetController GetInstance()
    {
        return instance;
    }

    /// <summary>
    /// Must run through StartCoroutine; currentRequest tracks only the latest call, so
    /// CancelRequest disposes that one alone.
    /// </summary>
    public IEnumerator Call(WWW www, Callback callBackFunc)
    {
        currentRequest = www;
        yield return www;
        callBackFunc(www);
        currentRequest = null;
    }

    public void CancelRequest()
    {
        if (currentRequest != null)
        {
            currentRequest.Dispose();
        }
    }
}
