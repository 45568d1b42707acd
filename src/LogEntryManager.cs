using UnityEngine;
using UnityEngine.UI;
using Utage;

public class LogEntryManager : MonoBehaviour
{
    public Scrollbar logScroll;

    private int prevEntries;
    private AdvUguiBacklog[] logEntries;

    // Update is called once per frame
    void Update()
    {
        // Child entries are re-read every frame; a change in count triggers a full relayout.
        logEntries = GetComponentsInChildren<AdvUguiBacklog>();
        if(logEntries.Length != prevEntries)
        {
            // Resets the scrollbar handle size so it is recalculated for the new content.
            logScroll.size = 0;
            ResizeEntries();
        }
        prevEntries = logEntries.Length;
    }

    private void OnDisable()
    {
        // Forces a relayout the next time the log is shown, even if the count is unchanged.
        prevEntries = 0;
    }

    private void ResizeEntries() {
        string prevName = string.Empty;
        LogEntrySizer prevEntry = null;

        // Walks from the last child to the first, comparing each entry with the one handled just
        // before it.
        for(int i = logEntries.Length - 1; i >= 0; i--)
        {
            var entry = logEntries[i];
            var entrySizer = entry.gameObject.GetComponent<LogEntrySizer>();
            entrySizer.GenerateHeight();
            var currentName = entry.characterName.text;
            
            if(currentName.Equals(string.Empty) == false) //filled out character
            {
                entrySizer.EnableDivider(true);
                if (prevName.Equals(string.Empty)) //prior entry is a narration
                {
                    if (prevEntry != null) //If we're not on the very first entry
                    {
                        prevEntry.EnableDivider(false);
                        prevEntry.AddNarrationPadding(); //Add padding to force divider to be halfway between this and next
                    }

                    entrySizer.AddPadding(false); //Add padding to fix padding with the divider
                }
                else //The prior entry is a character with a name
                {
                    if (prevEntry != null) //If we're not on the very first entry
                    {
                        prevEntry.EnableDivider(true);
                        prevEntry.ReducePadding(); //Remove padding applied earlier to fix the divider
                    }

                    // Runs even on the first entry walked, when prevEntry is null.
                    prevEntry.MoveDividerDown(); //Move divider down to the new place
                    entrySizer.AddPadding(true); //Add padding so the new character gets moved down
                }
                
            }
            // Index 0 is the last entry handled and receives the closing padding.
            if(i == 0) //First entry
            {
                entrySizer.AddPadding(false); //Just give some extra padding at the very end
            }

            entrySizer.AdjustDividerDown();
            prevName = currentName;
            prevEntry = entrySizer;
        }
    }

    private void RepositionDividers() //Move the divider to the halfway point between the current element and the prior
    {
        for (int i = logEntries.Length - 1; i > 0; i--)
        {
            var entry = logEntries[i];
            var entrySizer = entry.gameObject.GetComponent<LogEntrySizer>();
            entrySizer.PlaceDividerHalfway(logEntries[i-1].gameObject.GetComponent<LogEntrySizer>());
        }
    }
}
