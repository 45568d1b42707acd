/*
 * Bridges the visual novel and the minigame prefabs: it pauses the scenario, loads a prefab by
 * name from Resources/Minigames, parents it under minigameParent and asks it to show its
 * instructions. When a minigame reports its result, EndMinigame stores 1 for a win or 0 for a loss
 * in the scenario parameter named after the minigame, then shows the win or lose image. It
 * destroys the minigame after the given delay and resumes the scenario once the image has faded.
 * It also fronts the shared timer bar and audio source that minigames drive while they run.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Utage;

public class MinigameManager : MonoBehaviour
{
    // locations
    public GameObject decisionButtonParent;
    public GameObject minigameParent;

    // track button clicks
    private int winButtonIndex;
    private int loseButtonIndex;
    
    // minigame stuff
    private GameObject activeMinigame;
    public AdvEngine advEngine;

    // track the minigame name
    private string activeMinigameName;

    // images
    public GameObject winImage;
    public GameObject loseImage;

    // sounds
    public AudioClip SEMinigameWin;
    public AudioClip SEMinigameLose;
    public AudioClip SEStartMinigame;
    public AudioSource audioSource;

    // timer
    public MinigameTimerBar timerBar;
    public GameObject timerParent;
    
    // start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Takes its arguments from a Utage send-message command: Arg3 names the prefab, and Arg4 and
    /// Arg5 are read as integers that default to 0 and 1.
    /// </summary>
    public void StartMinigame(AdvCommandSendMessageByName command)
    {
        // pause the novel first
        advEngine.ScenarioPlayer.Pause();
        
        // parse the text to convert the text name to load the minigame
        string minigameName = command.ParseCellOptional<string>(AdvColumnName.Arg3, string.Empty);
        
        // get indices
        winButtonIndex = command.ParseCellOptional<int>(AdvColumnName.Arg4, 0);
        loseButtonIndex = command.ParseCellOptional<int>(AdvColumnName.Arg5, 1);

        activeMinigameName = minigameName;
        
        // attempt to load the minigame
        string minigamePath = "Minigames/" + minigameName;
        
        // instantiate minigame parent as the parent, and to pass in gameobject
        activeMinigame = Instantiate((GameObject)Resources.Load(minigamePath), minigameParent.transform, true);
        // Sets the instance's place in minigameParent's child order, and with it where it falls in
        // the drawing order.
        activeMinigame.transform.SetSiblingIndex(13);
        activeMinigame.SetActive(true);
        var minigame = activeMinigame.GetComponent<AbsMinigame>();
        minigame.DisplayMinigame();
    }

    /// <summary>
    /// duration is only the delay before the minigame object is destroyed; the scenario resumes
    /// separately through WinLoseFade, 2.75 seconds after this call.
    /// </summary>
    public void EndMinigame(bool isWin, float duration)
    {
        int buttonIndex = 0;
        
        if (isWin)
        {
            PlayMinigameSoundEffect(SEMinigameWin);
            winImage.SetActive(true);
            buttonIndex = 1;
        }
        else
        {
            PlayMinigameSoundEffect(SEMinigameLose);
            loseImage.SetActive(true);
        }
        
        // The scenario parameter must already exist under the minigame's name; if TrySetParameter
        // fails, an error is logged and the rest of the ending still runs.
        bool result = advEngine.Param.TrySetParameter(activeMinigameName, buttonIndex);

        if (result == false)
        {
            Debug.LogError(activeMinigameName + " is not found");
        }
        
        timerBar.gameObject.SetActive(false);

        StartCoroutine(DisableMinigame(duration));
        StartCoroutine(WinLoseFade());
    }

    public IEnumerator DisableMinigame(float duration)
    {
        yield return new WaitForSeconds(duration);
        activeMinigame.SetActive(false);
        if (activeMinigame != null)
        {
            Destroy(activeMinigame);
        }
    }

    /// <summary>
    /// After 1.75 seconds it fades whichever result image is showing, hides both one second later,
    /// then resumes the paused scenario.
    /// </summary>
    public IEnumerator WinLoseFade()
    {
        yield return new WaitForSeconds(1.75f);
        if (winImage.activeSelf)
        {
            winImage.GetComponent<UIAssetFadeOut>().StartFadeOut();
        }
        if (loseImage.activeSelf)
        {
            loseImage.GetComponent<UIAssetFadeOut>().StartFadeOut();
        }

        yield return new WaitForSeconds(1f);
        winImage.SetActive(false);
        loseImage.SetActive(false);
        advEngine.ScenarioPlayer.Resume();
    }

    
    // instantiate minigames from within

    private void StartMinigameWithName(string name)
    {
        // Loads the same way as StartMinigame but without pausing the scenario or reading command
        // cells; it places the instance first among its siblings and shows a freshly reset timer
        // bar.
        activeMinigameName = name;

        // attempt to load the minigame
        string minigamePath = "Minigames/" + name;
        
        // instantiate minigame parent as the parent, and to pass in gameobject
        activeMinigame = Instantiate((GameObject)Resources.Load(minigamePath), minigameParent.transform, true);
        activeMinigame.SetActive(true);
        activeMinigame.transform.SetSiblingIndex(0);
        
        // start timer bar
        timerBar.ResetTimerBar();
        timerBar.gameObject.SetActive(true);
        
        var minigame = activeMinigame.GetComponent<AbsMinigame>();
        minigame.DisplayMinigame();
    }
    /// <summary>
    /// Each public Start method below loads one prefab by its fixed name from Resources/Minigames.
    /// </summary>
    public void StartFirstEncounter()
    {
        StartMinigameWithName("FirstEncounterGame");
    }
    
    public void StartHeartOfSword()
    {
        StartMinigameWithName("HeartOfSword");
    }
    
    public void StartIllumiaFestival1()
    {
        StartMinigameWithName("IllumiaFestival1");
    }
    
    public void StartIllumiaFestival2()
    {
        StartMinigameWithName("IllumiaFestival2");
    }
    
    public void StartShadowMonstrosity()
    {
        StartMinigameWithName("ShadowMonstrosity");
    }
    
    public void StartEarthTemple()
    {
        StartMinigameWithName("EarthTemple");
    }
    
    public void StartWindTemple()
    {
        StartMinigameWithName("WindTemple");
    }
    
    public void StartCampAmbush()
    {
        StartMinigameWithName("CampAmbush");
    }
    
    public void StartCloakedBrotherhood()
    {
        StartMinigameWithName("CloakedBrotherhood");
    }
    
    public void StartBattleWithVayr()
    {
        StartMinigameWithName("BattleWithVayr");
    }
    
    public void StartHighStakesSpar()
    {
        StartMinigameWithName("HighStakesSpar");
    }
    
    public void StartVoidCombat()
    {
        StartMinigameWithName("VOIDCombat");
    }
    
    public void StartShadowKnights()
    {
        StartMinigameWithName("ShadowKnights");
    }

    public void StartFinalStand()
    {
        StartMinigameWithName("FinalStand");
    }
    
    
    public void PlayMinigameSoundEffect(AudioClip se)
    {
        audioSource.PlayOneShot(se);
    }

    public void PlayStartMinigameSoundEffect()
    {
        audioSource.PlayOneShot(SEStartMinigame);
    }
    
    /// <summary>
    /// Takes remaining seconds; MemoryGame passes secondsForClick minus the elapsed click time.
    /// </summary>
    public void UpdateMinigameTimer(float currentTime)
    {
        timerBar.UpdateMinigameBarCurrentTime(currentTime);
    }

    /// <summary>
    /// Sets the bar's full value; MemoryGame sets it to secondsForClick.
    /// </summary>
    public void SetTimerMax(float timerMax)
    {
        timerBar.maxTime = timerMax;
    }
    
    public void InitTimerBar()
    {
        timerBar.ResetTimerBar();
        timerBar.gameObject.SetActive(true);
    }
    
    public void EnableTimerBar()
    {
        timerBar.gameObject.SetActive(true);
    }
    
    public void DisableTimerBar()
    {
        timerBar.gameObject.SetActive(false);
    }
    
    public void ResetTimerBar()
    {
        timerBar.ResetTimerBar();
    }
}
