/*
 * On start, runs a coroutine that loads the scene at build index 1 asynchronously and waits until
 * it finishes.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Video;
using UnityEngine.SceneManagement;

public class MobileStarter : MonoBehaviour {
	// Use this for initialization
	void Start () {
        StartCoroutine(LoadVideo());
	}
	
	void Update () {
		
	}
    
    IEnumerator LoadVideo()
    {
        AsyncOperation sceneLoad = SceneManager.LoadSceneAsync(1);
        yield return sceneLoad;
    }
}
