/*
 * Loads the scene named in PlayerPrefs "Scene" in the background and holds its activation for four
 * seconds. The once flag lets only the first LoadSceneRequest start a load.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LaunchScene : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
    private AsyncOperation async;


    IEnumerator myFunc1()
    {
        yield return new WaitForSeconds(2);
        print("Allowed");
        StartCoroutine(LoadScene());
        print("Loaded");
    }

    bool once = false;
    public void LoadSceneRequest()
    {
        if(!once)
        {
            once = true;
        StartCoroutine(LoadScene());
        }
    }
    IEnumerator LoadScene()
    {
        async = SceneManager.LoadSceneAsync(PlayerPrefs.GetString("Scene"));
        // With activation held, the new scene stays unloaded from view until the 4-second wait
        // ends, even if loading finishes earlier.
        async.allowSceneActivation = false;
        yield return new WaitForSeconds(4);
        async.allowSceneActivation = true;
        
    }
}
