/*
 * Opens the configured url in the system browser when ActivateEndScreen runs.
 */
using UnityEngine;
using Utage;

public class EndScreen : MonoBehaviour
{
    public AdvEngine engine;
    public string url;

    void ActivateEndScreen()
    {
        Application.OpenURL(url);
    }
}
