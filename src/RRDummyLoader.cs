/*
 * On the first Update, reads a stored scene name, collects garbage, waits for unused assets to
 * unload, then loads that scene.
 */
using System;
using System.Collections;
using UnityEngine;

public class RRDummyLoader : MonoBehaviour
{
    private bool isLoading;
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (!isLoading)
        {
            // Set before the coroutine starts, so later frames that run while loading is pending
            // don't start a second load.
            isLoading = true;
            string sceneName = PlayerPrefsExt.GetString(CONST.KEY_CURRENT_SCENE, CONST.MAIN_MENU);
            StartCoroutine(LoadLevelByName(sceneName));
        }
    }

    public IEnumerator LoadLevelByName(string levelName) 
    {
        GC.Collect();
        AsyncOperation async = Resources.UnloadUnusedAssets();	
        // The scene switch waits until the asset unload has finished.
        yield return async;
        Application.LoadLevel(levelName);
    }
}
