/*
 * Waits until about half a second of accumulated frame time has passed, then loads the scene at
 * build index 1 asynchronously, starting that load only once.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScene : MonoBehaviour
{
    public float timer;
    private bool isSceneLoading;

    private void Start()
    {
        
    }

    void FixedUpdate()
    {
        timer += Time.deltaTime;
        if(timer >= .5 && isSceneLoading == false)
        {
            // Set before the coroutine starts so later frames cannot start a second load.
            isSceneLoading = true;
            StartCoroutine(LoadMainScene());
        }
    }

    IEnumerator LoadMainScene()
    {
        AsyncOperation scene = SceneManager.LoadSceneAsync(1);
        yield return scene;
    }
}
