/*
 * Fades a UI graphic from alphaEnd down to alphaStart: the alpha snaps to alphaEnd, then after
 * delay seconds it cross-fades over duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAssetFadeOut : MonoBehaviour {

    public float alphaStart;
    public float alphaEnd;
    public float duration;
    public float delay;

    public IEnumerator InitiateFadeOut()
    {
        GetComponent<CanvasRenderer>().SetAlpha(alphaEnd);
        yield return new WaitForSeconds(delay);

        GetComponent<UnityEngine.UI.Graphic>().CrossFadeAlpha(alphaStart, duration, false);
    }

    public void StartFadeOut()
    {
        // An inactive object cannot start coroutines, so it is left unfaded.
        if (gameObject.activeInHierarchy)
            StartCoroutine(InitiateFadeOut());
    }
}
