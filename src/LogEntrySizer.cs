using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sizes a backlog entry from its child rects and positions its divider relative to neighbouring
/// entries.
/// </summary>
public class LogEntrySizer : MonoBehaviour
{
    private bool isHeightGenerated;
    private bool hasName;
    private Vector3 dividerStart;

    public Text messageText;
    public bool isPadded;
    public Image divider;
    public Text nameText;
    public float narrationPadding = 35f;
    public float entryWithNamePadding = 65f;

	void Start () {
		
	}

    /// <summary>
    /// Height is the sum of child rect heights plus 5 when a name is present; entries without a
    /// name lose 20. Requires a child named "text" with a UguiNovelText, or messageText is null
    /// below.
    /// </summary>
    public void GenerateHeight()
    {
        // A relayout moves the divider again from where the first layout found it
        if (!isHeightGenerated)
        {
            dividerStart = divider.rectTransform.localPosition;
            isHeightGenerated = true;
        }
        divider.rectTransform.localPosition = dividerStart;

        // First, find and store pointers to the name, message, and background objects within the instantiated log entry
        RectTransform[] logComponents = GetComponentsInChildren<RectTransform>();
        float entryHeight = 0;

        foreach(RectTransform i in logComponents)
        {
            // A child named "name" must carry a UguiNovelText, otherwise GetComponent returns null
            // and reading text throws.
            if(i.name == "name" && !i.gameObject.GetComponent<Utage.UguiNovelText>().text.Equals(string.Empty))
            {
                hasName = true;
                entryHeight += 5f;
            }
            // Get reference to the message text GameObject
            if(i.name == "text")
            {
                messageText = i.gameObject.GetComponent<Utage.UguiNovelText>();                
            }
            // Add the height of all objects EXCEPT the entry itself, whose height this sets, and the sound, background, and TextScale objects
            if (i != transform && !(i.gameObject.name == "sound" || i.gameObject.name.Contains("Bacl") || i.gameObject.name == "TextScale")) entryHeight += i.rect.height;
        }
        // If the log entry does not have a name, offset the text up to account for reduced height
        if (!hasName)
        {
            // Setting y to 0 moves the text into the space the missing name would have used.
            messageText.rectTransform.localPosition = new Vector3(messageText.rectTransform.localPosition.x, 0f);
        }

        // Adjust sizeDelta of containing object to reflect updated height
        RectTransform entryRT = GetComponent<RectTransform>();
        float heightOffset = 0f;

        if (!hasName)
        {
            heightOffset = -20f;
        }
        // Example: children summing to 80 with no name give a height of 60; with a name, 85.
        GetComponent<RectTransform>().sizeDelta = new Vector2(entryRT.rect.width, entryHeight + heightOffset);
    }

    /// <summary>
    /// Both branches add entryWithNamePadding, so prevWasChar currently has no effect on the
    /// result.
    /// </summary>
    public void AddPadding(bool prevWasChar)
    {
        // Adjust size of entry
        float paddingHeight;
        if (prevWasChar)
        {
            paddingHeight = entryWithNamePadding;
        }
        else paddingHeight = entryWithNamePadding;
        RectTransform logRT = GetComponent<RectTransform>();
        // Each call adds to the current height, so calling twice pads twice.
        GetComponent<RectTransform>().sizeDelta = new Vector2(logRT.rect.width, logRT.rect.height + paddingHeight);

        isPadded = true;
    }

    public void AddNarrationPadding()
    {
        RectTransform logRT = GetComponent<RectTransform>();
        GetComponent<RectTransform>().sizeDelta = new Vector2(logRT.rect.width, logRT.rect.height + narrationPadding);

        isPadded = true;
    }
    public void EnableDivider(bool hasName)
    {
            // Enable the divider after it is initialized for future uses

            if (!divider.enabled)
            {
                divider.enabled = true;
            }          
    }
    /// <summary>
    /// Removes 20 from the current height on every call.
    /// </summary>
    public void ReducePadding()
    {
        // Get SizeDelta of current entry
         
            RectTransform logRT = GetComponent<RectTransform>();
            
            // Adjust size of entry

            GetComponent<RectTransform>().sizeDelta = new Vector2(logRT.rect.width, logRT.rect.height - 20f);
        
        isPadded = true;
    }
    /// <summary>
    /// Each call shifts the divider a further 15 units down.
    /// </summary>
    public void MoveDividerDown()
    {
        RectTransform dividerRT = divider.gameObject.GetComponent<RectTransform>();
        dividerRT.localPosition = new Vector2(dividerRT.localPosition.x, dividerRT.localPosition.y - 15f);
    }
    /// <summary>
    /// Needs nextEntry to have nameText and messageText assigned; the gap is measured to the next
    /// entry's name when it has one, else to its message.
    /// </summary>
    public void PlaceDividerHalfway(LogEntrySizer nextEntry)
    {
        if (divider.enabled) // only applies if the divider is currently active
        {
            // Cut the gap between this entry and the next
            // Make it so that the divider is exactly halfway in the gap
            RectTransform dividerRT = divider.gameObject.GetComponent<RectTransform>();
 	    float dividerDistance;
	    bool isName = false;
	    RectTransform nextEntryRT;
	    if (!nextEntry.nameText.text.Equals(string.Empty))
	    {
	    	nextEntryRT = nextEntry.nameText.gameObject.GetComponent<RectTransform>();
		if (!nameText.text.Equals(string.Empty))
		{
			isName = true;
		}
	    }
	    else
	    {
	    	nextEntryRT = nextEntry.messageText.gameObject.GetComponent<RectTransform>();
	    }
			
           	// World-space midpoint: with this text at y 100 and the next target at y 40, the
           	// divider goes to 100 - 60/2 = 70.
           	dividerDistance = messageText.gameObject.GetComponent<RectTransform>().position.y - Mathf.Abs(nextEntryRT.position.y - messageText.gameObject.GetComponent<RectTransform>().position.y) / 2;

	    // Change the divider position
	    RectTransform rt = divider.gameObject.GetComponent<RectTransform>();
            rt.position = new Vector2(rt.position.x, dividerDistance);
            if (isName)
            {
                // When both entries have names, the divider moves a further 27 local units down.
                rt.localPosition = new Vector2(rt.localPosition.x, rt.localPosition.y - 27f);
            }
        }
    }
    public void AdjustDividerDown()
    {
        // Single-line text (24 or less) leaves the divider where it is.
        if(messageText.rectTransform.rect.height > 24f)
        {
            RectTransform textRT = (RectTransform)messageText.rectTransform;
            // Example: text height 60 moves the divider down by 30 - 4 = 26.
            float dividerDistance = textRT.rect.height / 2;
            dividerDistance -= 4;
            RectTransform rt = divider.gameObject.GetComponent<RectTransform>();

            rt.localPosition = new Vector2(rt.localPosition.x, rt.localPosition.y - dividerDistance);
        }
    }
}
