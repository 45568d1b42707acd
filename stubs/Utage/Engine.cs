// Stand-in for the Utage engine: AdvEngine with its parameter sheet, scenario player and sound
// manager, the config's BGM volume, the SendMessageByName scenario command, and the backlog screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

namespace Utage
{
    public class AdvEngine : MonoBehaviour
    {
        public SoundManager soundManager;
        // Host side: the text of the page the message window shows
        public string pageText = string.Empty;
        // Host side: the pages the backlog keeps, each a name and a message
        public List<string[]> backlog = new List<string[]>();
        private AdvParamManager param = new AdvParamManager();
        private AdvScenarioPlayer scenarioPlayer = new AdvScenarioPlayer();

        public AdvParamManager Param
        {
            get { return param; }
        }

        public AdvScenarioPlayer ScenarioPlayer
        {
            get { return scenarioPlayer; }
        }

        public SoundManager SoundManager
        {
            get { return soundManager; }
        }
    }

    // The parameters the scenario's parameter sheet declares
    public class AdvParamManager
    {
        public readonly Dictionary<string, object> values = new Dictionary<string, object>();

        // Host side: a row of the parameter sheet
        public void Declare(string name, object value)
        {
            values[name] = value;
        }

        // Sets a declared parameter; any other name sets nothing and gives false
        public bool TrySetParameter(string name, object value)
        {
            if (name == null || !values.ContainsKey(name))
            {
                return false;
            }
            values[name] = value;
            return true;
        }
    }

    public class AdvScenarioPlayer
    {
        public bool IsPausing { get; private set; }

        public void Pause()
        {
            IsPausing = true;
        }

        public void Resume()
        {
            IsPausing = false;
        }
    }

    public class SoundManager : MonoBehaviour
    {
        public float MasterVolume { get; set; } = 1f;
        public float BgmVolume { get; set; } = 0.1f;
        public float AmbienceVolume { get; set; } = 1f;
        public float SeVolume { get; set; } = 1f;
        public float VoiceVolume { get; set; } = 1f;
        public float BgmVolumeFilterOfPlayingVoice { get; set; } = 0.5f;

        // Fades out and stops what it plays: the audio sources under it
        public void StopAll(float fadeTime)
        {
            foreach (AudioSource source in GetComponentsInChildren<AudioSource>())
            {
                if (source.isPlaying)
                {
                    StartCoroutine(FadeOut(source, fadeTime));
                }
            }
        }

        private IEnumerator FadeOut(AudioSource source, float fadeTime)
        {
            float start = source.volume;
            for (float elapsed = 0f; elapsed < fadeTime; elapsed += Time.deltaTime)
            {
                source.volume = start * (1f - elapsed / fadeTime);
                yield return null;
            }
            source.Stop();
            source.volume = start;
        }
    }

    public class AdvConfig : MonoBehaviour
    {
        public AdvEngine engine;

        public float BgmVolume
        {
            get { return engine.SoundManager.BgmVolume; }
        }
    }

    public enum AdvColumnName
    {
        Arg1,
        Arg2,
        Arg3,
        Arg4,
        Arg5,
        Arg6
    }

    // One scenario row: SendMessageByName, Arg1 the object, Arg2 the method, Arg3 on the values
    public class AdvCommandSendMessageByName
    {
        private Dictionary<AdvColumnName, string> cells = new Dictionary<AdvColumnName, string>();

        public AdvCommandSendMessageByName(params string[] args)
        {
            for (int i = 0; i < args.Length; i++)
            {
                cells[AdvColumnName.Arg1 + i] = args[i];
            }
        }

        // The cell converted in the invariant culture, or the default when it is empty
        public T ParseCellOptional<T>(AdvColumnName column, T defaultValue)
        {
            if (!cells.TryGetValue(column, out string cell) || string.IsNullOrEmpty(cell))
            {
                return defaultValue;
            }
            return (T)Convert.ChangeType(cell, typeof(T), CultureInfo.InvariantCulture);
        }

        // Sends method Arg2, with this command, to the object named in Arg1
        public void Execute()
        {
            string target = ParseCellOptional(AdvColumnName.Arg1, string.Empty);
            GameObject go = GameObject.Find(target);
            if (go == null)
            {
                Debug.LogError("SendMessageByName: " + target + " is not found");
                return;
            }
            go.SendMessage(ParseCellOptional(AdvColumnName.Arg2, string.Empty), this);
        }
    }

    public class UguiNovelText : UnityEngine.UI.Text
    {
    }

    public class AdvUguiBacklog : MonoBehaviour
    {
        public UguiNovelText characterName;
    }

    // The backlog screen: each time it opens, its old entries go and an entry a kept page is made anew
    // from the prefab
    public class AdvUguiBacklogManager : MonoBehaviour
    {
        public AdvEngine engine;
        public Transform content;
        public GameObject itemPrefab;
        // Host side: fills a new entry with its page, laid out as the engine's text would be
        public Action<AdvUguiBacklog, string[]> initItem;

        private void OnEnable()
        {
            for (int i = content.childCount - 1; i >= 0; i--)
            {
                // Taken out at once, so only the new entries are in the log this frame
                GameObject old = content.GetChild(i).gameObject;
                old.transform.SetParent(null);
                Destroy(old);
            }
            foreach (string[] page in engine.backlog)
            {
                initItem(Instantiate(itemPrefab, content).GetComponent<AdvUguiBacklog>(), page);
            }
        }
    }

    public class UguiVerticalAlignGroup : MonoBehaviour
    {
    }

    public class UguiButtonSe : MonoBehaviour
    {
    }
}
