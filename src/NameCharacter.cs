/*
 * Shows a text box for the player's first or last name while the Utage scenario is paused, then
 * stores the entry in an engine parameter and resumes. The widgets start hidden; InitializeUI
 * shows them and wires the field, and OnEndEditInputFiled hides them again. On desktop, ending the
 * edit commits the text; on mobile a next button is shown instead, and the parameterless overload
 * reads the field's current text for callers that have none.
 */
using UnityEngine;
using UnityEngine.UI;
using Utage;

/// <summary>
/// Event of name input by selecting character.
/// </summary>
[AddComponentMenu("Utage/ADV/Examples/NameCharacter")]
public class NameCharacter : MonoBehaviour
{
    public AdvEngine engine;
    public InputField inputFiled;
    public Image inputCanvas;
    public Image inputLabel;
    public Image outline;
    public bool isFirstName;
    public GameObject nextButton;
    private PlatformCheck platformCheck;

    void Awake(){
        platformCheck = FindObjectOfType<PlatformCheck>();
        outline.gameObject.SetActive(false);
        inputFiled.gameObject.SetActive(false);
        inputCanvas.gameObject.SetActive(false);
        inputLabel.gameObject.SetActive(false);
        
        if (platformCheck.IsMobilePlatform()){
            nextButton.gameObject.SetActive(false);
        }
    }

    void InitializeUI()
    {
        engine.ScenarioPlayer.Pause();
        inputFiled.gameObject.SetActive(true);
        inputCanvas.gameObject.SetActive(true);
        inputLabel.gameObject.SetActive(true);
        outline.gameObject.SetActive(true);
        if (platformCheck.IsMobilePlatform()){
            nextButton.gameObject.SetActive(true);
        }
        InputFileld();
    }

    void InputFileld()
    {
        inputFiled.gameObject.SetActive(true);
        // Listeners are cleared first so repeated calls do not stack duplicates that would commit
        // the name twice.
        inputFiled.onEndEdit.RemoveAllListeners();
        if (platformCheck.IsDesktop())
        {
            inputFiled.onEndEdit.AddListener((text) => OnEndEditInputFiled(text));
        }
    }

    public void OnEndEditInputFiled(){
        string text = inputFiled.text;
        OnEndEditInputFiled(text);
    }

    public void OnEndEditInputFiled(string text)
    {

        // isFirstName selects playerfirstname or playerlastname; when that parameter does not
        // exist an error is logged, but the UI still closes and the scenario resumes.
        if (isFirstName)
        {
            if (!engine.Param.TrySetParameter("playerfirstname", text))
            {
                Debug.LogError("playernameis not found");
            }
        }
        else
        {
            if (!engine.Param.TrySetParameter("playerlastname", text))
            {
                Debug.LogError("playernameis not found");
            }
        }

        inputFiled.gameObject.SetActive(false);
        inputCanvas.gameObject.SetActive(false);
        inputLabel.gameObject.SetActive(false);
        outline.gameObject.SetActive(false);
       
        if (platformCheck.IsMobilePlatform()){
            nextButton.gameObject.SetActive(false);
        }
        // Undoes the Pause from InitializeUI.
        engine.ScenarioPlayer.Resume();
    }
}
