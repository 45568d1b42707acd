// Stand-in for Utage's save system (AdvSaveManager, AdvSaveData, IAdvCustomSaveDataIO) and the
// template's save and load UI (UtageUguiSaveLoad, UtageUguiSaveLoadItem) and main game toggles.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.UI;
using Utage;

namespace Utage
{
    public interface IAdvCustomSaveDataIO
    {
        string SaveKey { get; }

        void OnClear();

        void OnWrite(BinaryWriter writer);

        void OnRead(BinaryReader reader);
    }

    public class AdvSaveData
    {
        public int No;
        public bool IsAutoSave;
        public DateTime Date;
        public string Title = string.Empty;

        public string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, IsAutoSave ? "autosave.sav" : "save" + No + ".sav"); }
        }

        public bool IsSaved
        {
            get { return File.Exists(FilePath); }
        }
    }

    public class AdvSaveManager : MonoBehaviour
    {
        public AdvEngine engine;
        public int saveSlotCount = 3;
        private AdvSaveData autoSaveData;
        private List<AdvSaveData> saveDataList;

        public AdvSaveData AutoSaveData
        {
            get { return autoSaveData ?? (autoSaveData = Read(new AdvSaveData { IsAutoSave = true })); }
        }

        public List<AdvSaveData> SaveDataList
        {
            get
            {
                if (saveDataList == null)
                {
                    saveDataList = new List<AdvSaveData>();
                    for (int i = 1; i <= saveSlotCount; i++)
                    {
                        saveDataList.Add(Read(new AdvSaveData { No = i }));
                    }
                }
                return saveDataList;
            }
        }

        // Writes the date, the page text, the parameters and every custom save data IO of the scene
        public void Save(AdvSaveData data)
        {
            data.Date = DateTime.Now;
            data.Title = engine.pageText;
            Directory.CreateDirectory(Application.persistentDataPath);
            using (BinaryWriter writer = new BinaryWriter(File.Create(data.FilePath)))
            {
                writer.Write(data.Date.Ticks);
                writer.Write(data.Title);
                writer.Write(engine.Param.values.Count);
                foreach (KeyValuePair<string, object> value in engine.Param.values)
                {
                    writer.Write(value.Key);
                    writer.Write(value.Value is int);
                    writer.Write(Convert.ToString(value.Value, System.Globalization.CultureInfo.InvariantCulture));
                }
                IAdvCustomSaveDataIO[] customs = FindObjectsOfType<IAdvCustomSaveDataIO>();
                writer.Write(customs.Length);
                foreach (IAdvCustomSaveDataIO custom in customs)
                {
                    MemoryStream memory = new MemoryStream();
                    custom.OnWrite(new BinaryWriter(memory));
                    writer.Write(custom.SaveKey);
                    writer.Write((int)memory.Length);
                    writer.Write(memory.ToArray());
                }
            }
        }

        // Reads the parameters and custom data back; a custom IO the save lacks is cleared
        public void Load(AdvSaveData data)
        {
            Dictionary<string, byte[]> customData = new Dictionary<string, byte[]>();
            using (BinaryReader reader = new BinaryReader(File.OpenRead(data.FilePath)))
            {
                reader.ReadInt64();
                reader.ReadString();
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    string name = reader.ReadString();
                    bool isInt = reader.ReadBoolean();
                    string value = reader.ReadString();
                    engine.Param.TrySetParameter(name, isInt ? int.Parse(value) : (object)value);
                }
                for (int count = reader.ReadInt32(); count > 0; count--)
                {
                    string key = reader.ReadString();
                    customData[key] = reader.ReadBytes(reader.ReadInt32());
                }
            }
            foreach (IAdvCustomSaveDataIO custom in FindObjectsOfType<IAdvCustomSaveDataIO>())
            {
                if (customData.TryGetValue(custom.SaveKey, out byte[] bytes))
                {
                    custom.OnRead(new BinaryReader(new MemoryStream(bytes)));
                }
                else
                {
                    custom.OnClear();
                }
            }
        }

        public void DeleteSaveData(AdvSaveData data)
        {
            File.Delete(data.FilePath);
        }

        private static AdvSaveData Read(AdvSaveData data)
        {
            if (data.IsSaved)
            {
                using (BinaryReader reader = new BinaryReader(File.OpenRead(data.FilePath)))
                {
                    data.Date = new DateTime(reader.ReadInt64());
                    data.Title = reader.ReadString();
                }
            }
            return data;
        }
    }
}

public class UtageUguiMainGame : MonoBehaviour
{
    public Toggle checkSkip;
    public Toggle checkAuto;
}

// One slot: shows Auto or its number, the date and the save's text
public class UtageUguiSaveLoadItem : MonoBehaviour
{
    public UguiNovelText text;
    public Text no;
    public Text date;

    public AdvSaveData Data { get; private set; }

    public void Init(AdvSaveData data)
    {
        Data = data;
        no.text = data.IsAutoSave ? "Auto" : data.No.ToString();
        date.text = data.IsSaved ? data.Date.ToString("yyyy/MM/dd HH:mm") : string.Empty;
        text.text = data.IsSaved ? data.Title : string.Empty;
    }
}

// The save or load screen: each time it opens, its old slots go and its slots (the load screen's auto
// slot too) are made anew from the prefab and filled
public class UtageUguiSaveLoad : MonoBehaviour
{
    public AdvSaveManager saveManager;
    public bool isSave;
    public GameObject itemPrefab;
    public UtageUguiSaveLoadItem autoSaveItem;
    public List<UtageUguiSaveLoadItem> items = new List<UtageUguiSaveLoadItem>();
    // Host side: wires a new slot's click, as the screen's scene does
    public Action<UtageUguiSaveLoadItem> wireItem;

    private void OnEnable()
    {
        if (autoSaveItem != null)
        {
            items.Add(autoSaveItem);
        }
        foreach (UtageUguiSaveLoadItem old in items)
        {
            // Taken out at once, so only the new slots answer to their names this frame
            old.transform.SetParent(null);
            Destroy(old.gameObject);
        }
        items.Clear();
        if (!isSave)
        {
            autoSaveItem = MakeItem(saveManager.AutoSaveData);
        }
        foreach (AdvSaveData data in saveManager.SaveDataList)
        {
            items.Add(MakeItem(data));
        }
    }

    private UtageUguiSaveLoadItem MakeItem(AdvSaveData data)
    {
        UtageUguiSaveLoadItem item = Instantiate(itemPrefab, transform).GetComponent<UtageUguiSaveLoadItem>();
        item.gameObject.name = data.IsAutoSave ? "AutoSlot" : "Slot" + data.No;
        item.Init(data);
        wireItem(item);
        return item;
    }

    public void SaveGameFromPrompt(UtageUguiSaveLoadItem item)
    {
        saveManager.Save(item.Data);
        item.Init(item.Data);
    }

    // On the load screen a saved slot loads
    public void OnTap(UtageUguiSaveLoadItem item)
    {
        if (!isSave && item.Data.IsSaved)
        {
            saveManager.Load(item.Data);
        }
    }
}
