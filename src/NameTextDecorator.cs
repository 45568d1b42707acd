/*
 * Each frame, places a decoration on each side of a name Text: hides both while the text is empty,
 * and repositions and shows them when the name changes.
 */
using UnityEngine;
using UnityEngine.UI;

public class NameTextDecorator : MonoBehaviour {

    public GameObject leftDecorator;
    public GameObject rightDecorator;
    public Transform rightDecoratorStartPos;
    public Transform leftDecoratorStartPos;

    Text nameText;
    RectTransform nameRect;

    string prevName;

	// Use this for initialization
	void Start () {
        nameText = GetComponent<Text>();
        nameRect = GetComponent<RectTransform>();
	}

    // Update is called once per frame
    void Update () {

        string currentName = nameText.text;
        // Hidden every frame the name is empty, which also leaves prevName empty so the next name
        // counts as new.
        if(nameText.text.Equals(string.Empty))
        {
            leftDecorator.SetActive(false);
            rightDecorator.SetActive(false);
        }
        else if(!currentName.Equals(prevName))
        {
            // Reset to the start point first so the width offset is not added on top of the
            // previous name's.
            rightDecorator.transform.position = rightDecoratorStartPos.position;
            float newX = rightDecorator.transform.localPosition.x;
            // For example, a 120-wide name puts the right decorator 135 units right of its start.
            newX += (nameRect.rect.width + 15);
            rightDecorator.transform.localPosition = new Vector3(newX, rightDecorator.transform.localPosition.y, rightDecorator.transform.localPosition.z);
            leftDecorator.transform.localPosition = leftDecoratorStartPos.localPosition;

            if(!leftDecorator.activeSelf)
            {
                leftDecorator.SetActive(true);
            }
            if(!rightDecorator.activeSelf)
            {
                rightDecorator.SetActive(true);
            }
        }

        prevName = currentName;
	}
}
