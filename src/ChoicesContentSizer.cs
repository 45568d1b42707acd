/*
 * Sets this RectTransform's height to the number of DecisionButton children times
 * rectSizeMultiplier, recounting each frame and resizing only when the count changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChoicesContentSizer : MonoBehaviour
{
    private RectTransform choicesRect;
    private int previousButtons;
    public int rectSizeMultiplier = 74; 

    // Start is called before the first frame update
    void Start()
    {
        choicesRect = GetComponent<RectTransform>();
    }

    // Update is called once per frame
    void Update()
    {
        DecisionButton[] allButtons = GetComponentsInChildren<DecisionButton>();
        if(allButtons.Length != previousButtons){
            GenerateRectSize();
        }
        previousButtons = allButtons.Length;
    }

    void GenerateRectSize(){
        float numberOfButtons = 0;
        DecisionButton[] allButtons = GetComponentsInChildren<DecisionButton>();
        // Example: 3 buttons give 3 × 74 = 222 units of height, while width stays as it is.
        // previousButtons starts at 0, so nothing is resized while there are no buttons.
        numberOfButtons = allButtons.Length * rectSizeMultiplier;

        choicesRect.sizeDelta = new Vector2(choicesRect.rect.width, numberOfButtons);
        
    }
}
