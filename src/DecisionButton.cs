/*
 * Makes a choice button taller when its label wraps and moves the shared parent layout group up to
 * make room, and swaps sprite and text tint on hover. The layout work runs once, at the end of the
 * first frame, so text heights are already computed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Utage;

public class DecisionButton : MonoBehaviour
{
    public Sprite defaultSprite;
    public Sprite hoverSprite;
    public GameObject label;
    public float heightBuffer;
    public float charsPerLine;
    public UguiNovelText decisionLabel;
    private RectTransform parentRect;
    private int numberOfDecisionButtons;
    private float baseYChange = 109f;

    void Start()
    {
        StartCoroutine(WaitForNameLabel());
    }
    IEnumerator WaitForNameLabel(){
            yield return new WaitForEndOfFrame();

            RectTransform nameRect = decisionLabel.GetComponent<RectTransform>();
            // Line count estimated from the label's height in units of 28: a 60-unit label gives
            // round(2.14) = 2.
            int heightMultiplier = Mathf.RoundToInt(nameRect.rect.height / 28);

            parentRect = gameObject.GetComponentInParent<UguiVerticalAlignGroup>().gameObject.GetComponent<RectTransform>();
            // Counts every active DecisionButton in the scene, not only siblings. Each button adds
            // 109 divided by this count to the same parent, so with 3 buttons each adds about
            // 36.33 and together they move it 109.
            numberOfDecisionButtons = FindObjectsOfType<DecisionButton>().Length;
            RectTransform labelRect = label.GetComponent<RectTransform>();
            RectTransform buttonRect = GetComponent<RectTransform>();

            string buttonText = label.GetComponent<UguiNovelText>().text;

            // Compensate for all changes done to parent rect and button rects
            float parentRectYMove = baseYChange / numberOfDecisionButtons;
            // A wrapped label adds heightMultiplier × heightBuffer to both the button's height and
            // the parent's upward move.
            if (heightMultiplier > 1){
                buttonRect.sizeDelta = new Vector2(buttonRect.rect.width, buttonRect.rect.height + (heightMultiplier * heightBuffer));
                parentRectYMove += heightBuffer * heightMultiplier;
            }

            parentRect.localPosition = new Vector2(parentRect.localPosition.x, parentRect.localPosition.y + parentRectYMove);
    }

    public void MouseEntered(){
        GetComponent<Image>().sprite = hoverSprite;
        UguiNovelText t = GetComponentInChildren<UguiNovelText>();
        t.color = new Color(0.5f,0.5f,0.5f);
    }

    public void MouseExited(){
        GetComponent<Image>().sprite = defaultSprite;
        UguiNovelText t = GetComponentInChildren<UguiNovelText>();
        t.color = Color.white;
    }
}
