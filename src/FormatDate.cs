/*
 * Rewrites a date label from year-first to month.day.year form each time its content changes.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;

public class FormatDate : MonoBehaviour {

    public Text dateText;
    private string previousText = string.Empty;

    private void Update()
    {
        if (dateText.text != previousText && !dateText.text.Equals(string.Empty))
        {
            FormatCurrentDate();
        }
        // Taken after formatting, so the rewritten text counts as already seen and is not
        // formatted a second time on the next frame.
        previousText = dateText.text;
    }

    public void FormatCurrentDate () {
        string currentDate = dateText.text;

        // Fixed positions are assumed: characters 0–3 are the year, 5–6 the month, 8–9 the day,
        // and 11 onward the time; text under 11 characters throws ArgumentOutOfRangeException.
        string year = currentDate.Substring(0, 4);
        string month = currentDate.Substring(5, 2);
        string day = currentDate.Substring(8, 2);
        string time = currentDate.Substring(11);

        string newDate = month + "." + day + "." + year + " - " + time;
        dateText.text = newDate;
    }
}
