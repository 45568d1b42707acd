// Stand-in for Unity's runtime services: Time, Input, Debug, Application, Screen, PlayerPrefs,
// Camera, Renderer and Material, scenes and async operations.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public static class Time
    {
        public static float deltaTime
        {
            // Always the engine's fixed step, whereas Unity's deltaTime is the real time since the
            // previous frame.
            get { return Engine.FixedStep; }
        }

        public static float time
        {
            get { return (float)Engine.time; }
        }
    }

    public static class Input
    {
        // Host side sets it; it stays until changed
        public static Vector3 mousePosition;

        public static bool anyKeyDown
        {
            get { return Engine.keysThisFrame.Count > 0 || Engine.clickThisFrame; }
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return Engine.keysThisFrame.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            // Only the left button, and only on the frame a click arrives; Unity's GetMouseButton
            // stays true every frame any button is held.
            return button == 0 && Engine.clickThisFrame;
        }
    }

    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine("log: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("error: " + message);
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, LinuxEditor
    }

    public enum TextAnchor
    {
        UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight
    }

    public static class Application
    {
        // Host side: set by the player
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string dataPath = "Assets";
        public static string companyName = "DefaultCompany";
        public static string productName = "Game";

        public static string streamingAssetsPath
        {
            get { return Path.Combine(dataPath, "StreamingAssets"); }
        }

        public static string persistentDataPath
        {
            // Always takes the Linux-style config path and ignores Application.platform; Unity
            // picks a different folder on each platform.
            get
            {
                string config = Environment.GetEnvironmentVariable("XDG_CONFIG_HOME");
                if (string.IsNullOrEmpty(config))
                {
                    config = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".config");
                }
                return Path.Combine(config, "unity3d", companyName, productName);
            }
        }

        public static void OpenURL(string url)
        {
            // Only prints the address; Unity hands it to the system to open.
            Console.WriteLine("open url: " + url);
        }

        // Ends the run after OnApplicationQuit
        public static void Quit()
        {
            Engine.Quit();
        }
    }

    public static class Screen
    {
        // Host side sets the size
        public static int width = 1920;
        public static int height = 1080;
    }

    // Kept in a file under persistentDataPath, written at each change
    public static class PlayerPrefs
    {
        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "prefs.txt"); }
        }

        private static Dictionary<string, int> Read()
        {
            Dictionary<string, int> prefs = new Dictionary<string, int>();
            if (File.Exists(FilePath))
            {
                foreach (string line in File.ReadAllLines(FilePath))
                {
                    int tab = line.LastIndexOf('\t');
                    prefs[line.Substring(0, tab)] = int.Parse(line.Substring(tab + 1));
                }
            }
            return prefs;
        }

        private static void Write(Dictionary<string, int> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, prefs.Select(p => p.Key + "\t" + p.Value));
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Read().TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Dictionary<string, int> prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteAll()
        {
            Write(new Dictionary<string, int>());
        }
    }

    /// <summary>
    /// Picks by the enabled flag alone; Unity's Camera.main looks at the MainCamera tag.
    /// </summary>
    public class Camera : Behaviour
    {
        // The scene's first enabled camera; no tags are kept, so it stands for the one tagged MainCamera
        public static Camera main
        {
            get { return Engine.FindAll<Camera>().FirstOrDefault(c => c.enabled); }
        }

        // UI world x/y map to screen pixels one to one
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            // Unity projects through the camera's transform and projection, and puts the distance
            // from the camera in z.
            return position;
        }
    }

    public class Renderer : Behaviour
    {
        public Material[] materials = new Material[] { new Material() };
    }

    [Serializable]
    public class Material
    {
        // Host side reads it: the offsets set, by texture name
        public Dictionary<string, Vector2> textureOffsets = new Dictionary<string, Vector2>();

        public void SetTextureOffset(string textureName, Vector2 offset)
        {
            textureOffsets[textureName] = offset;
        }
    }

    public class AsyncOperation
    {
        internal int doneFrame = int.MaxValue;

        public bool isDone
        {
            get { return Engine.frameCount >= doneFrame; }
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // Completes on the next frame
        public static AsyncOperation LoadSceneAsync(int sceneBuildIndex)
        {
            AsyncOperation operation = new AsyncOperation();
            Engine.RequestScene(sceneBuildIndex, operation);
            return operation;
        }
    }
}
