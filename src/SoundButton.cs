/*
 * Start caches this object's RectTransform and the Utage.UguiNovelText component from the object
 * behind nameRect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

public class SoundButton : MonoBehaviour {

    public RectTransform nameRect;
    public float charWidth;
    RectTransform soundRect;
    Utage.UguiNovelText novelText;

	// Use this for initialization
	void Start () {
        soundRect = GetComponent<RectTransform>();
        // nameRect must be assigned before Start, since its GameObject is read here.
        novelText = nameRect.gameObject.GetComponent<Utage.UguiNovelText>();
    }

    IEnumerator UpdateSoundPos()
    {
        yield return new WaitForEndOfFrame();
    }
}
