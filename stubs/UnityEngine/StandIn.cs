// Stand-in for the Unity engine: what the host program drives in place of the Unity player.
// It keeps the loaded objects, runs the frame (Start, Update, coroutines, then the end-of-frame
// scene loads and destroys), builds scenes from the scene table and takes the host's input.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>
    /// One scene of the table: there are no scene files, so a scene is its root component type plus what
    /// the code cannot run without and cannot learn from its own fields.
    /// </summary>
    public class SceneEntry
    {
        public SceneEntry(string name, Type root)
        {
            Name = name;
            Root = root;
        }

        public string Name { get; private set; }
        public Type Root { get; private set; }
        /// <summary>Objects that the code finds by name, with the component each carries (null for a plain one).</summary>
        public Dictionary<string, Type> Objects = new Dictionary<string, Type>();
        /// <summary>Prefab fields (by field name) and the component the code asks of their copies.</summary>
        public Dictionary<string, Type> Prefabs = new Dictionary<string, Type>();
        /// <summary>Entries of serialized lists and arrays (by field name) that the code indexes.</summary>
        public Dictionary<string, int> Counts = new Dictionary<string, int>();
        /// <summary>Fields (by name) where the scene holds a derived component of the declared type.</summary>
        public Dictionary<string, Type> Types = new Dictionary<string, Type>();
        /// <summary>Further components on the object of a field (by name) that the code asks that object for.</summary>
        public Dictionary<string, Type[]> Components = new Dictionary<string, Type[]>();
        /// <summary>Fields (by name) whose object the scene held under the object of another field of the root.</summary>
        public Dictionary<string, string> Parents = new Dictionary<string, string>();
        /// <summary>First texts of labels (TextMesh fields, by name) that the code reads back.</summary>
        public Dictionary<string, string> Texts = new Dictionary<string, string>();
        /// <summary>Local positions of the objects of fields (by name) that the code cannot work with at 0,0,0, and the
        /// values of a serialized list's vectors (by field name and index, "field_0").</summary>
        public Dictionary<string, Vector3> Positions = new Dictionary<string, Vector3>();
    }

    public static class StandIn
    {
        internal static int s_suspendAwake;
        internal static int s_buildingAsset;
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<Object> s_pendingDestroy = new List<Object>();
        static readonly List<KeyValuePair<string, bool>> s_pendingLoads = new List<KeyValuePair<string, bool>>();
        static readonly Dictionary<string, SceneEntry> s_scenes = new Dictionary<string, SceneEntry>();
        static readonly Dictionary<string, MethodInfo> s_methods = new Dictionary<string, MethodInfo>();
        static bool s_mouseHeld;
        static readonly List<KeyCode> s_keys = new List<KeyCode>();
        static string s_typed = string.Empty;

        public static bool quitRequested;

        /// <summary>Exceptions thrown by scripts during frames: logged and kept, and the frame goes on, as in Unity.</summary>
        public static readonly List<Exception> exceptions = new List<Exception>();

        /// <summary>Points Application.dataPath and persistentDataPath at folders of this machine; reads the full-screen setting kept there.</summary>
        public static void SetPaths(string dataPath, string persistentDataPath)
        {
            Application.dataPath = dataPath;
            Application.persistentDataPath = persistentDataPath;
            Screen.s_fullScreen = File.Exists(FullScreenFile) && File.ReadAllText(FullScreenFile).Trim() == bool.TrueString;
        }

        /// <summary>The player keeps its full-screen setting between runs; the stand-in keeps it in the data folder.</summary>
        static string FullScreenFile
        {
            get { return Path.Combine(Application.persistentDataPath, "fullScreen.txt"); }
        }

        internal static void KeepFullScreen()
        {
            if (Application.persistentDataPath == null) return;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FullScreenFile, Screen.s_fullScreen.ToString());
        }

        public static void RegisterScene(SceneEntry entry)
        {
            s_scenes[entry.Name] = entry;
        }

        /// <summary>Destroys every object and clears time, input and pending work (a fresh start).</summary>
        public static void Reset()
        {
            foreach (GameObject go in s_objects.ToArray()) if (go.transform.m_parent == null) DestroyNow(go);
            s_objects.Clear();
            s_pendingDestroy.Clear();
            s_pendingLoads.Clear();
            Resources.ClearCache();
            Time.time = 0;
            Time.deltaTime = 0;
            Time.frameCount = 0;
            Time.timeScale = 1;
            s_mouseHeld = false;
            s_keys.Clear();
            s_typed = string.Empty;
            Input.s_mouseHeld = Input.s_mouseWasHeld = false;
            Input.s_mousePosition = Vector3.zero;
            quitRequested = false;
            exceptions.Clear();
            Screen.s_fullScreen = false;
        }

        public static IEnumerable<string> LoadedScenes()
        {
            return s_objects.Where(go => go.transform.m_parent == null && s_scenes.ContainsKey(go.name)).Select(go => go.name);
        }

        // ---------------------------------------------------------------- input from the host

        public static Vector3 mousePosition
        {
            get { return Input.s_mousePosition; }
            set { Input.s_mousePosition = value; }
        }

        public static bool mouseButton
        {
            get { return s_mouseHeld; }
            set { s_mouseHeld = value; }
        }

        /// <summary>The key goes down in the next frame and up in the one after; Backspace also types '\b', as in Unity.</summary>
        public static void PressKey(KeyCode key)
        {
            s_keys.Add(key);
            if (key == KeyCode.Backspace) s_typed += '\b';
        }

        public static void TypeText(string text)
        {
            s_typed += text;
        }

        /// <summary>Tells every behaviour that the application gained or lost focus.</summary>
        public static void SetFocus(bool focus)
        {
            foreach (Component c in Behaviours())
            {
                MethodInfo method = FindMethod(c.GetType(), "OnApplicationFocus", typeof(bool));
                if (method != null && c.IsAlive) Guard(() => method.Invoke(c, new object[] { focus }));
            }
        }

        // ---------------------------------------------------------------- the frame

        /// <summary>One frame of deltaTime seconds (scaled by Time.timeScale).</summary>
        public static void Step(float deltaTime)
        {
            Time.frameCount++;
            Time.deltaTime = deltaTime * Time.timeScale;
            Time.time += Time.deltaTime;

            Input.s_mouseWasHeld = Input.s_mouseHeld;
            Input.s_mouseHeld = s_mouseHeld;
            Input.s_keysUp.Clear();
            Input.s_keysUp.UnionWith(Input.s_keysDown);
            Input.s_keysDown.Clear();
            Input.s_keysDown.UnionWith(s_keys);
            s_keys.Clear();
            Input.s_typed = s_typed;
            s_typed = string.Empty;

            foreach (Component c in Behaviours().ToArray())
            {
                if (Runs(c) && !c.m_started)
                {
                    c.m_started = true;
                    Call(c, "Start");
                }
            }
            foreach (Component c in Behaviours().ToArray())
            {
                if (Runs(c) && c.m_started) Call(c, "Update");
            }
            foreach (Component c in Behaviours().ToArray())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null && mb.IsAlive && mb.gameObject.activeInHierarchy) Guard(mb.StepCoroutines);
            }
            EndOfFrame();
        }

        static void EndOfFrame()
        {
            while (s_pendingLoads.Count > 0 || s_pendingDestroy.Count > 0)
            {
                Object[] destroys = s_pendingDestroy.ToArray();
                s_pendingDestroy.Clear();
                foreach (Object o in destroys) if (o.IsAlive) DestroyNow(o);
                if (s_pendingLoads.Count > 0)
                {
                    KeyValuePair<string, bool> load = s_pendingLoads[0];
                    s_pendingLoads.RemoveAt(0);
                    LoadNow(load.Key, load.Value);
                }
            }
        }

        static bool Runs(Component c)
        {
            Behaviour b = c as Behaviour;
            return b != null && b.IsAlive && b.m_awoken && b.enabled && b.gameObject.activeInHierarchy;
        }

        static IEnumerable<Component> Behaviours()
        {
            foreach (GameObject go in s_objects.ToArray())
            {
                if (go.m_destroyed) continue;
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour) yield return c;
                }
            }
        }

        internal static IEnumerable<GameObject> Objects()
        {
            return s_objects.Where(go => !go.m_destroyed);
        }

        internal static void Register(GameObject go)
        {
            s_objects.Add(go);
        }

        // ---------------------------------------------------------------- lifecycle by reflection

        /// <summary>The most derived method of that name, public or not, as Unity finds its messages.</summary>
        internal static MethodInfo FindMethod(System.Type type, string name, params System.Type[] parameters)
        {
            string key = type.FullName + "." + name + "/" + parameters.Length;
            MethodInfo method;
            if (s_methods.TryGetValue(key, out method)) return method;
            for (System.Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                method = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, parameters, null);
                if (method != null) break;
            }
            s_methods[key] = method;
            return method;
        }

        static void Call(Component c, string message)
        {
            MethodInfo method = FindMethod(c.GetType(), message);
            if (method == null) return;
            Guard(() => method.Invoke(c, null));
        }

        /// <summary>Runs script code; what it throws is logged and kept instead of stopping the frame.</summary>
        internal static void Guard(System.Action script)
        {
            try
            {
                script();
            }
            catch (Exception e)
            {
                Exception inner = e is TargetInvocationException && e.InnerException != null ? e.InnerException : e;
                exceptions.Add(inner);
                Debug.LogError(inner);
            }
        }

        internal static void Awake(Component c)
        {
            if (c.m_awoken || !(c is MonoBehaviour)) return;
            c.m_awoken = true;
            Call(c, "Awake");
        }

        /// <summary>Awake for every component below the object that has not had it, children first.</summary>
        internal static void AwakeHierarchy(GameObject go)
        {
            if (!go.activeInHierarchy) return;
            foreach (Transform child in go.transform.m_children.ToArray()) AwakeHierarchy(child.gameObject);
            foreach (Component c in go.m_components.ToArray()) if (c.IsAlive) Awake(c);
        }

        internal static void StopCoroutinesBelow(GameObject go)
        {
            foreach (Component c in go.GetComponentsInChildrenAll())
            {
                MonoBehaviour mb = c as MonoBehaviour;
                if (mb != null) mb.StopAllCoroutines();
            }
        }

        static IEnumerable<Component> GetComponentsInChildrenAll(this GameObject go)
        {
            foreach (Component c in go.m_components) yield return c;
            foreach (Transform child in go.transform.m_children.ToArray())
                foreach (Component c in child.gameObject.GetComponentsInChildrenAll()) yield return c;
        }

        // ---------------------------------------------------------------- destruction

        internal static void ScheduleDestroy(Object obj)
        {
            if (!s_pendingDestroy.Contains(obj)) s_pendingDestroy.Add(obj);
        }

        internal static void DestroyNow(Object obj)
        {
            GameObject go = obj as GameObject;
            if (go != null)
            {
                if (go.m_destroyed) return;
                foreach (Transform child in go.transform.m_children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.m_components.ToArray()) Retire(c);
                go.m_destroyed = true;
                Transform parent = go.transform.m_parent;
                if (parent != null) parent.m_children.Remove(go.transform);
                s_objects.Remove(go);
                return;
            }
            Component component = obj as Component;
            if (component != null && !(component is Transform))
            {
                Retire(component);
                if (component.m_gameObject != null) component.m_gameObject.m_components.Remove(component);
                return;
            }
            obj.m_destroyed = true;
        }

        static void Retire(Component c)
        {
            if (c.m_destroyed) return;
            MonoBehaviour mb = c as MonoBehaviour;
            if (mb != null) mb.StopAllCoroutines();
            if (c.m_awoken) Call(c, "OnDestroy");
            c.m_destroyed = true;
        }

        // ---------------------------------------------------------------- scenes

        internal static void QueueLoad(string name, bool additive)
        {
            s_pendingLoads.Add(new KeyValuePair<string, bool>(name, additive));
        }

        static void LoadNow(string name, bool additive)
        {
            // Unity takes a scene path as well as a scene name.
            string sceneName = Path.GetFileNameWithoutExtension(name.Replace('\\', '/'));
            SceneEntry entry;
            if (!s_scenes.TryGetValue(sceneName, out entry))
            {
                Exception missing = new InvalidOperationException("Scene '" + name + "' couldn't be loaded because it is not in the scene table");
                exceptions.Add(missing);
                Debug.LogError(missing.Message);
                return;
            }
            if (!additive)
            {
                foreach (GameObject go in s_objects.ToArray())
                {
                    if (go.transform.m_parent == null && !go.m_dontDestroyOnLoad) DestroyNow(go);
                }
            }
            s_suspendAwake++;
            GameObject root;
            try
            {
                root = new GameObject(entry.Name);
                Component main = root.AddComponent(entry.Root);
                foreach (KeyValuePair<string, System.Type> named in entry.Objects)
                {
                    GameObject go = new GameObject(named.Key);
                    go.transform.SetParent(root.transform, false);
                    if (named.Value != null) SceneBuilder.Fill(go.AddComponent(named.Value), entry, 1);
                }
                SceneBuilder.Fill(main, entry, 0);
                foreach (KeyValuePair<string, string> parent in entry.Parents) Child(root, parent.Key).SetParent(Child(root, parent.Value), false);
            }
            finally
            {
                s_suspendAwake--;
            }
            AwakeHierarchy(root);
        }

        static Transform Child(GameObject root, string name)
        {
            return root.transform.m_children.First(c => c.name == name);
        }

        /// <summary>
        /// A prefab placeholder: a blank object named after the file, carrying the components it lists, one a
        /// line. A line "child NAME ..." adds a child object instead, with the components, "tag=TAG",
        /// "position=X,Y" and the entry counts of serialized lists ("FIELD=COUNT") or the values of a list of vectors
        /// ("FIELD=X,Y,Z;X,Y,Z") that follow its name.
        /// </summary>
        internal static GameObject BuildPrefab(string name, string[] lines)
        {
            s_buildingAsset++;
            try
            {
                GameObject go = new GameObject(name);
                foreach (string line in lines.Select(l => l.Trim()).Where(l => l.Length > 0 && !l.StartsWith("#")))
                {
                    string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                    if (words[0] != "child")
                    {
                        SceneBuilder.Fill(go.AddComponent(PrefabType(name, line)), new SceneEntry(name, typeof(Transform)), 0);
                        continue;
                    }
                    GameObject child = new GameObject(words[1]);
                    child.transform.SetParent(go.transform, false);
                    SceneEntry entry = new SceneEntry(words[1], typeof(Transform));
                    List<Component> components = new List<Component>();
                    foreach (string word in words.Skip(2))
                    {
                        string[] pair = word.Split('=');
                        if (pair.Length == 1) components.Add(child.AddComponent(PrefabType(name, word)));
                        else if (pair[0] == "tag") child.tag = pair[1];
                        else if (pair[0] == "position") child.transform.localPosition = ParseVector(pair[1]);
                        else if (pair[1].Contains(','))
                        {
                            // A list of vectors by its values, x,y,z;x,y,z;…
                            string[] vectors = pair[1].Split(';');
                            entry.Counts[pair[0]] = vectors.Length;
                            for (int i = 0; i < vectors.Length; i++) entry.Positions[pair[0] + "_" + i] = ParseVector(vectors[i]);
                        }
                        else entry.Counts[pair[0]] = int.Parse(pair[1]);
                    }
                    foreach (Component c in components) SceneBuilder.Fill(c, entry, 0);
                }
                return go;
            }
            finally
            {
                s_buildingAsset--;
            }
        }

        /// <summary>"x,y" or "x,y,z".</summary>
        static Vector3 ParseVector(string text)
        {
            float[] v = text.Split(',').Select(n => float.Parse(n, System.Globalization.CultureInfo.InvariantCulture)).ToArray();
            return new Vector3(v[0], v[1], v.Length > 2 ? v[2] : 0);
        }

        static System.Type PrefabType(string prefab, string typeName)
        {
            System.Type type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(typeName)).FirstOrDefault(t => t != null);
            if (type == null) throw new InvalidOperationException("Prefab " + prefab + " names an unknown component " + typeName);
            return type;
        }
    }
}
