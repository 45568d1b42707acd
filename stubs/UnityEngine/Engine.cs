// Stand-in for the Unity engine's player loop: the host side that runs frames, messages,
// coroutines, destroys and scene loads. Only the host (player/) calls its public members.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float FixedStep = 0.02f;

        internal static List<GameObject> gameObjects = new List<GameObject>();
        internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static List<Coroutine> routines = new List<Coroutine>();
        internal static List<Coroutine> endOfFrame = new List<Coroutine>();
        internal static List<Object> pendingDestroys = new List<Object>();
        internal static HashSet<KeyCode> keysThisFrame = new HashSet<KeyCode>();
        internal static bool clickThisFrame;
        internal static int frameCount;
        private static HashSet<KeyCode> keysNextFrame = new HashSet<KeyCode>();
        private static bool clickNextFrame;
        private static bool building;
        private static (int index, AsyncOperation operation)? pendingScene;
        private static Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();

        // Host side: the builders of the build scenes, the registered prefabs, and the run state
        public static Dictionary<int, Action> sceneBuilders = new Dictionary<int, Action>();
        public static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        public static int loadedScene = -1;
        public static bool quit;

        public static double time
        {
            get { return frameCount * (double)FixedStep; }
        }

        // Host side: forgets every object, prefab and state, for a new run
        public static void Reset()
        {
            gameObjects.Clear();
            behaviours.Clear();
            routines.Clear();
            endOfFrame.Clear();
            pendingDestroys.Clear();
            keysThisFrame.Clear();
            keysNextFrame.Clear();
            clickThisFrame = clickNextFrame = false;
            frameCount = 0;
            pendingScene = null;
            sceneBuilders.Clear();
            prefabs.Clear();
            loadedScene = -1;
            quit = false;
            Input.mousePosition = Vector3.zero;
        }

        // Host side: a key or the left button down in the next frame
        public static void PressKey(KeyCode key)
        {
            keysNextFrame.Add(key);
        }

        public static void Click()
        {
            clickNextFrame = true;
        }

        // Host side: builds a prefab (an asset: in no scene, no messages) and registers it for Resources
        public static GameObject Prefab(string path, Action<GameObject> build)
        {
            GameObject prefab = new GameObject(path.Substring(path.LastIndexOf('/') + 1));
            prefab.isPrefab = true;
            bool wasBuilding = building;
            building = true;
            build(prefab);
            building = wasBuilding;
            prefabs[path] = prefab;
            return prefab;
        }

        // Host side: the root objects of the loaded scene, in creation order
        public static IEnumerable<GameObject> Roots()
        {
            return gameObjects.Where(g => !g.destroyed && !g.isPrefab && ReferenceEquals(g.transform.parent, null));
        }

        public static void RequestScene(int index, AsyncOperation operation)
        {
            pendingScene = (index, operation);
        }

        // Host side: destroys the loaded scene and runs the builder of build index i
        public static void LoadScene(int index)
        {
            Action builder = sceneBuilders[index];
            foreach (GameObject go in gameObjects.ToList())
            {
                if (!go.destroyed && !go.IsAsset && ReferenceEquals(go.transform.parent, null))
                {
                    DestroyNow(go);
                }
            }
            gameObjects.RemoveAll(g => g.destroyed);
            int first = gameObjects.Count;
            building = true;
            try
            {
                builder();
            }
            finally
            {
                building = false;
            }
            loadedScene = index;
            foreach (GameObject go in gameObjects.Skip(first).ToList())
            {
                if (ReferenceEquals(go.transform.parent, null) && !go.IsAsset)
                {
                    RefreshTree(go);
                }
            }
        }

        // Host side: one frame of the player loop
        public static void Frame()
        {
            // Each frame here lasts exactly FixedStep and runs FixedUpdate exactly once, unlike
            // Unity, whose frame time varies and whose FixedUpdate runs zero or more times a
            // frame.
            frameCount++;
            keysThisFrame = keysNextFrame;
            keysNextFrame = new HashSet<KeyCode>();
            clickThisFrame = clickNextFrame;
            clickNextFrame = false;
            if (pendingScene.HasValue)
            {
                var (index, operation) = pendingScene.Value;
                pendingScene = null;
                LoadScene(index);
                operation.doneFrame = frameCount;
            }
            foreach (AudioSource source in FindAll<AudioSource>().ToList())
            {
                source.Advance(FixedStep);
            }
            foreach (Video.VideoPlayer player in FindAll<Video.VideoPlayer>().ToList())
            {
                player.Advance(FixedStep);
            }
            RunStarts();
            Broadcast("FixedUpdate");
            RunStarts();
            Broadcast("Update");
            foreach (Coroutine routine in routines.ToList())
            {
                if (routines.Contains(routine) && IsReady(routine))
                {
                    routines.Remove(routine);
                    Step(routine);
                }
            }
            Broadcast("LateUpdate");
            List<Coroutine> ending = endOfFrame;
            endOfFrame = new List<Coroutine>();
            foreach (Coroutine routine in ending)
            {
                if (!routine.owner.destroyed && routine.owner.gameObject.activeInHierarchy)
                {
                    Step(routine);
                }
            }
            FlushDestroys();
            keysThisFrame.Clear();
            clickThisFrame = false;
        }

        public static void Quit()
        {
            Broadcast("OnApplicationQuit");
            quit = true;
        }

        internal static void FlushDestroys()
        {
            while (pendingDestroys.Count > 0)
            {
                List<Object> destroying = pendingDestroys.ToList();
                pendingDestroys.Clear();
                foreach (Object obj in destroying)
                {
                    DestroyNow(obj);
                }
            }
            gameObjects.RemoveAll(g => g.destroyed);
        }

        /// <summary>
        /// No OnDestroy message is sent for a destroyed behaviour or object here, unlike Unity,
        /// which sends OnDestroy to a destroyed MonoBehaviour that had been active.
        /// </summary>
        private static void DestroyNow(Object obj)
        {
            if (obj.destroyed)
            {
                return;
            }
            if (obj is GameObject go)
            {
                go.destroyed = true;
                RefreshTree(go);
                Transform parent = go.transform.parent;
                if (!ReferenceEquals(parent, null))
                {
                    parent.children.Remove(go.transform);
                }
                MarkDestroyed(go);
            }
            else if (obj is Component component)
            {
                if (component is MonoBehaviour behaviour)
                {
                    if (behaviour.onEnabled)
                    {
                        behaviour.onEnabled = false;
                        Call(behaviour, "OnDisable");
                    }
                    StopRoutines(r => r.owner == behaviour);
                    behaviours.Remove(behaviour);
                }
                component.gameObject.components.Remove(component);
                component.destroyed = true;
            }
            else
            {
                obj.destroyed = true;
            }
        }

        private static void MarkDestroyed(GameObject go)
        {
            go.destroyed = true;
            foreach (Component component in go.components)
            {
                component.destroyed = true;
                if (component is MonoBehaviour behaviour)
                {
                    behaviours.Remove(behaviour);
                }
            }
            foreach (Transform child in go.transform.children)
            {
                MarkDestroyed(child.gameObject);
            }
        }

        internal static void StopRoutines(Predicate<Coroutine> match)
        {
            routines.RemoveAll(match);
            endOfFrame.RemoveAll(match);
        }

        // Runs Awake, OnEnable and OnDisable for every behaviour whose state changed in the subtree
        internal static void RefreshTree(GameObject go)
        {
            if (building)
            {
                return;
            }
            foreach (Component component in go.components.ToList())
            {
                if (component is MonoBehaviour behaviour)
                {
                    Refresh(behaviour);
                }
            }
            if (!go.activeInHierarchy)
            {
                StopRoutines(r => r.owner.gameObjectValue == go);
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                RefreshTree(child.gameObject);
            }
        }

        internal static void Refresh(MonoBehaviour behaviour)
        {
            if (building || behaviour.destroyed)
            {
                return;
            }
            GameObject go = behaviour.gameObject;
            if (go.activeInHierarchy && !go.IsAsset && !behaviour.awoken)
            {
                behaviour.awoken = true;
                Call(behaviour, "Awake");
            }
            bool live = go.activeInHierarchy && !go.IsAsset && behaviour.enabled && !behaviour.destroyed;
            if (live && !behaviour.onEnabled)
            {
                behaviour.onEnabled = true;
                Call(behaviour, "OnEnable");
            }
            else if (!live && behaviour.onEnabled)
            {
                behaviour.onEnabled = false;
                Call(behaviour, "OnDisable");
            }
        }

        internal static IEnumerable<T> FindAll<T>() where T : class
        {
            foreach (GameObject go in gameObjects.ToList())
            {
                if (go.destroyed || !go.activeInHierarchy || go.IsAsset)
                {
                    continue;
                }
                foreach (Component component in go.components.ToList())
                {
                    if (component is T found && !component.destroyed)
                    {
                        yield return found;
                    }
                }
            }
        }

        private static bool IsLive(MonoBehaviour behaviour)
        {
            return !behaviour.destroyed && behaviour.onEnabled;
        }

        private static void RunStarts()
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (IsLive(behaviour) && !behaviour.started)
                {
                    behaviour.started = true;
                    Call(behaviour, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            foreach (MonoBehaviour behaviour in behaviours.ToList())
            {
                if (IsLive(behaviour) && (behaviour.started || message == "OnApplicationQuit"))
                {
                    Call(behaviour, message);
                }
            }
        }

        internal static void Call(MonoBehaviour behaviour, string message)
        {
            MethodInfo method = FindMethod(behaviour.GetType(), message, null);
            if (method != null)
            {
                Invoke(behaviour, method, new object[0]);
            }
        }

        internal static MethodInfo FindMethod(Type type, string name, object value)
        {
            if (value == null && messages.TryGetValue((type, name), out MethodInfo cached))
            {
                return cached;
            }
            MethodInfo found = null;
            for (Type t = type; t != null && found == null; t = t.BaseType)
            {
                foreach (MethodInfo method in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (method.Name != name || method.IsGenericMethod)
                    {
                        continue;
                    }
                    ParameterInfo[] parameters = method.GetParameters();
                    if (parameters.Length == 1 && value != null && parameters[0].ParameterType.IsInstanceOfType(value))
                    {
                        return method;
                    }
                    if (parameters.Length == 0)
                    {
                        found = method;
                    }
                }
            }
            if (value == null)
            {
                messages[(type, name)] = found;
            }
            return found;
        }

        // An exception is logged and the frame goes on, as in Unity's console
        public static object Invoke(object target, MethodInfo method, object[] args)
        {
            try
            {
                return method.Invoke(target, args);
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
                return null;
            }
        }

        /// <summary>
        /// Only the exception's type name and message are logged, as an error, unlike Unity, which
        /// logs an uncaught exception with its stack trace.
        /// </summary>
        internal static void LogException(Exception e)
        {
            Debug.LogError(e.GetType().Name + ": " + e.Message);
        }

        // Runs a coroutine to its next yield and files it by what it waits for
        internal static void Step(Coroutine routine)
        {
            try
            {
                if (!routine.routine.MoveNext())
                {
                    return;
                }
            }
            catch (Exception e)
            {
                LogException(e);
                return;
            }
            routine.wait = routine.routine.Current;
            routine.yieldFrame = frameCount;
            if (routine.wait is WaitForSeconds seconds)
            {
                routine.resumeAt = time + seconds.seconds;
            }
            if (routine.wait is WaitForEndOfFrame)
            {
                endOfFrame.Add(routine);
            }
            else
            {
                routines.Add(routine);
            }
        }

        private static bool IsReady(Coroutine routine)
        {
            if (frameCount <= routine.yieldFrame)
            {
                return false;
            }
            if (routine.wait is WaitForSeconds)
            {
                return time >= routine.resumeAt - 1e-6;
            }
            if (routine.wait is AsyncOperation operation)
            {
                return operation.isDone;
            }
            return true;
        }
    }
}
