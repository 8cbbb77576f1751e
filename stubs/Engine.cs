// Stand-in for the Unity engine's player loop, driven by a host: the host registers the build's scenes, boots,
// runs frames, sets input and reports contacts between objects. Messages (Awake, Start, Update, ...) are found
// by name on each script, as Unity finds them.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Engine
    {
        internal sealed class SceneData
        {
            public int buildIndex;
            public string name;
            public bool building;
        }

        const BindingFlags MEMBERS = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        static readonly List<(string path, Action build)> s_buildScenes = new List<(string, Action)>();
        static readonly List<GameObject> s_objects = new List<GameObject>();
        static readonly List<SceneData> s_scenes = new List<SceneData>();
        static readonly SceneData s_dontDestroyOnLoad = new SceneData { buildIndex = -1, name = "DontDestroyOnLoad" };
        static readonly List<Coroutine> s_coroutines = new List<Coroutine>();
        static readonly List<Object> s_destroyQueue = new List<Object>();
        static readonly List<AsyncOperation> s_sceneOperations = new List<AsyncOperation>();
        static readonly List<(Collider2D a, Collider2D b)> s_contacts = new List<(Collider2D, Collider2D)>();
        static readonly Dictionary<(Type, string), MethodInfo> s_messages = new Dictionary<(Type, string), MethodInfo>();
        static SceneData s_building;
        static bool s_buildingAsset;
        static float s_fixedTimeLeft;

        /// <summary>Exceptions thrown by scripts; logged and passed over, as Unity does.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static SceneData CreationScene => s_buildingAsset ? null : s_building ?? ActiveScene;
        internal static IReadOnlyList<SceneData> Scenes => s_scenes;

        // ---- host ----

        /// <summary>Forgets every object, scene, input and timer; PlayerPrefs are read from the given folder.</summary>
        public static void Reset(string persistentDataPath)
        {
            foreach (GameObject go in s_objects.Where(g => g.transform.parent == null).ToList()) { DestroyNow(go); }
            s_objects.Clear(); s_scenes.Clear(); s_buildScenes.Clear(); s_coroutines.Clear();
            s_destroyQueue.Clear(); s_sceneOperations.Clear(); s_contacts.Clear(); Exceptions.Clear();
            LeanTween.cancelAll(); Input.Reset(); Physics2D.Reset(); SceneManager.ClearListeners();
            Time.timeScale = 1; Time.time = 0; Time.frameCount = 0; s_fixedTimeLeft = 0;
            Application.persistentDataPath = persistentDataPath;
            PlayerPrefs.Reload();
        }

        /// <summary>Adds the next scene of the build; its builder makes the scene's objects and wires their fields.</summary>
        public static void AddScene(string path, Action build) => s_buildScenes.Add((path, build));

        /// <summary>Loads the scene at build index 0, as the player does at launch.</summary>
        public static void Boot() => LoadOperation(0, LoadSceneMode.Single).run();

        /// <summary>Makes objects that belong to no scene (prefabs, assets): they get no messages.</summary>
        public static T Asset<T>(Func<T> build)
        {
            s_buildingAsset = true;
            try { return build(); }
            finally { s_buildingAsset = false; }
        }

        public static void Press(KeyCode key) => Input.Press(key, true);
        public static void Hold(KeyCode key) => Input.Press(key, false);
        public static void Release(KeyCode key) => Input.Release(key);

        /// <summary>Starts a contact between the colliders of two objects, as physics would report it.</summary>
        public static void Touch(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            // Contacts here start whenever the host calls Touch, even if neither object has a
            // Rigidbody2D. In Unity, contact messages are only reported when at least one of the
            // two colliders is attached to a Rigidbody2D.
            if (ca == null || cb == null || Physics2D.GetIgnoreCollision(ca, cb) || FindContact(ca, cb) >= 0) { return; }
            s_contacts.Add((ca, cb));
            Report(ca, cb, ca.isTrigger || cb.isTrigger ? "OnTriggerEnter2D" : "OnCollisionEnter2D");
        }

        public static void Untouch(GameObject a, GameObject b)
        {
            Collider2D ca = a.GetComponent<Collider2D>(), cb = b.GetComponent<Collider2D>();
            int index = FindContact(ca, cb);
            if (index < 0) { return; }
            s_contacts.RemoveAt(index);
            Report(ca, cb, ca.isTrigger || cb.isTrigger ? "OnTriggerExit2D" : "OnCollisionExit2D");
        }

        /// <summary>One frame: Start, fixed steps on scaled time, Update, coroutines, tweens, LateUpdate,
        /// end of frame, Start of what became live, then destroys and scene loads.</summary>
        public static void Frame(float seconds = 1f / 60)
        {
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            float delta = Time.deltaTime = seconds * Time.timeScale;
            Time.time += delta;
            Input.BeginFrame();
            RunStarts();

            s_fixedTimeLeft += delta;
            // This loop runs as many fixed steps as the accumulated time allows, with no limit.
            // Unity caps the scaled time a single frame can feed into fixed steps at
            // Time.maximumDeltaTime, so a long frame runs fewer FixedUpdate calls there than here.
            while (Time.fixedDeltaTime > 0 && s_fixedTimeLeft >= Time.fixedDeltaTime)
            {
                s_fixedTimeLeft -= Time.fixedDeltaTime;
                Time.deltaTime = Time.fixedDeltaTime;
                Broadcast("FixedUpdate");
                // Only non-trigger pairs get a stay message in this stub. Unity also sends
                // OnTriggerStay2D on each physics step for touching trigger pairs.
                foreach (var (a, b) in s_contacts.ToArray())
                {
                    // A pair whose collider has been destroyed is removed here without any exit
                    // message. Unity, with Physics2D.callbacksOnDisable left at its default, sends
                    // OnTriggerExit2D or OnCollisionExit2D when a touching collider is destroyed
                    // or disabled. Colliders on deactivated objects are not removed from the
                    // contact list here at all.
                    if (!a || !b) { s_contacts.Remove((a, b)); }
                    else if (!a.isTrigger && !b.isTrigger) { Report(a, b, "OnCollisionStay2D"); }
                }
            }
            Time.deltaTime = delta;

            Broadcast("Update");
            RunCoroutines(false);
            LeanTween.Update();
            Broadcast("LateUpdate");
            RunCoroutines(true);
            Input.EndFrame();
            // Scripts that became live during the frame start now, before their first Update.
            RunStarts();

            while (s_destroyQueue.Count > 0)
            {
                Object obj = s_destroyQueue[0];
                s_destroyQueue.RemoveAt(0);
                DestroyNow(obj);
            }
            foreach (AsyncOperation op in s_sceneOperations.ToArray())
            {
                s_sceneOperations.Remove(op);
                op.run();
                op.isDone = true;
            }
        }

        // ---- objects ----

        internal static void Register(GameObject go) => s_objects.Add(go);

        internal static bool IsLive(GameObject go) => go && go.Scene != null && !go.Scene.building && go.activeInHierarchy;

        internal static IEnumerable<GameObject> LiveObjects() => s_objects.Where(IsLive).ToList();

        static List<MonoBehaviour> Behaviours() => LiveObjects().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();

        internal static Component AddComponent(GameObject go, Type type)
        {
            Component c = go.Attach((Component)Activator.CreateInstance(type, true));
            if (c is Behaviour b && IsLive(go)) { Wake(b); }
            return c;
        }

        internal static void SetActive(GameObject go, bool value)
        {
            if (go.m_Active == value) { return; }
            bool wasLive = IsLive(go);
            go.m_Active = value;
            if (value) { Activate(go); }
            else if (wasLive) { Deactivate(go); }
        }

        internal static void SetEnabled(Behaviour b, bool value)
        {
            if (b.enabled == value) { return; }
            b.SetEnabledFlag(value);
            if (value) { Wake(b); }
            else if (b.onEnableSent)
            {
                b.onEnableSent = false;
                Send(b, "OnDisable");
            }
        }

        // Awake and OnEnable, object by object from the parent down, for what has become live.
        static void Activate(GameObject go)
        {
            if (!IsLive(go)) { return; }
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) { Wake(b); }
            foreach (Transform child in go.transform.children.ToArray()) { Activate(child.gameObject); }
        }

        static void Wake(Behaviour b)
        {
            if (b.destroyed || !IsLive(b.gameObject)) { return; }
            if (!b.awoken)
            {
                b.awoken = true;
                Send(b, "Awake");
            }
            if (b.enabled && !b.onEnableSent && !b.destroyed && IsLive(b.gameObject))
            {
                b.onEnableSent = true;
                Send(b, "OnEnable");
            }
        }

        static void Deactivate(GameObject go)
        {
            foreach (Behaviour b in go.components.OfType<Behaviour>().ToArray()) { Disable(b); }
            foreach (Transform child in go.transform.children.ToArray())
            {
                if (child.gameObject.m_Active) { Deactivate(child.gameObject); }
            }
        }

        static void Disable(Behaviour b)
        {
            if (b.onEnableSent)
            {
                b.onEnableSent = false;
                Send(b, "OnDisable");
            }
            if (b is MonoBehaviour m) { StopCoroutines(m); }
        }

        internal static void Destroy(Object obj)
        {
            if (obj && !s_destroyQueue.Contains(obj)) { s_destroyQueue.Add(obj); }
        }

        static void DestroyNow(Object obj)
        {
            if (!obj) { return; }
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) { DestroyNow(child.gameObject); }
                foreach (Component c in go.components.ToArray()) { DestroyComponent(c); }
                go.transform.m_Parent?.children.Remove(go.transform);
                go.destroyed = true;
                s_objects.Remove(go);
            }
            else if (obj is Component c)
            {
                DestroyComponent(c);
                c.gameObject.components.Remove(c);
            }
        }

        static void DestroyComponent(Component c)
        {
            if (c is Behaviour b)
            {
                Disable(b);
                if (b.awoken) { Send(b, "OnDestroy"); }
            }
            c.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? ((Component)target).gameObject;
            // For a child object or its component, this stub moves the whole root tree out of the
            // scene. Unity does nothing for a non-root target apart from logging a warning that
            // DontDestroyOnLoad only works on root objects.
            go.transform.root.gameObject.m_Scene = s_dontDestroyOnLoad;
        }

        // Copies the object tree with its scripts' serialized fields; references inside the tree point at the copies.
        internal static T Instantiate<T>(T original) where T : Object
        {
            GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
            var copies = new Dictionary<Object, Object>();
            GameObject copy = CloneTree(source, null, copies);
            copy.name = source.name + "(Clone)";
            copy.m_Scene = ActiveScene;
            foreach (KeyValuePair<Object, Object> pair in copies)
            {
                if (pair.Key is Component c && !(c is Transform)) { CopyFields(c, pair.Value, c.GetType(), copies); }
            }
            Activate(copy);
            return (T)copies[original];
        }

        static GameObject CloneTree(GameObject source, Transform parent, Dictionary<Object, Object> copies)
        {
            var go = new GameObject(source.name) { layer = source.layer, m_Active = source.m_Active };
            Transform from = source.transform, to = go.transform;
            to.m_LocalPosition = from.m_LocalPosition;
            to.m_LocalRotation = from.m_LocalRotation;
            to.m_LocalScale = from.m_LocalScale;
            to.m_Parent = parent;
            parent?.children.Add(to);
            copies[source] = go;
            copies[from] = to;
            foreach (Component c in source.components.Skip(1))
            {
                copies[c] = go.Attach((Component)Activator.CreateInstance(c.GetType(), true));
            }
            foreach (Transform child in from.children) { CloneTree(child.gameObject, to, copies); }
            return go;
        }

        static void CopyFields(object source, object target, Type type, Dictionary<Object, Object> copies)
        {
            for (Type t = type; t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(MEMBERS))
                {
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsInitOnly && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (serialized && TryCopy(f.GetValue(source), copies, out object value)) { f.SetValue(target, value); }
                }
            }
        }

        static bool TryCopy(object value, Dictionary<Object, Object> copies, out object copy)
        {
            copy = value;
            if (value == null || value is string || value.GetType().IsValueType) { return true; }
            if (value is Object o)
            {
                copy = copies.TryGetValue(o, out Object mapped) ? mapped : o;
                return true;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array result = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) { TryCopy(array.GetValue(i), copies, out object item); result.SetValue(item, i); }
                copy = result;
                return true;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                var list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) { TryCopy(item, copies, out object itemCopy); list.Add(itemCopy); }
                copy = list;
                return true;
            }
            if (type.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(type))
            {
                copy = Activator.CreateInstance(type, true);
                CopyFields(value, copy, type, copies);
                return true;
            }
            return false;
        }

        // ---- messages ----

        static void RunStarts()
        {
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                if (b.enabled && IsLive(b.gameObject)) { b.started = true; Send(b, "Start"); }
            }
        }

        static void Broadcast(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && b.enabled && !b.destroyed && IsLive(b.gameObject)) { Send(b, message); }
            }
        }

        static void Send(Component c, string message, params object[] args)
        {
            if (!(c is MonoBehaviour)) { return; }
            Type type = c.GetType();
            if (!s_messages.TryGetValue((type, message), out MethodInfo method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethods(MEMBERS).FirstOrDefault(m => m.Name == message && m.GetParameters().Length == args.Length);
                }
                s_messages[(type, message)] = method;
            }
            try { method?.Invoke(c, args); }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        static int FindContact(Collider2D a, Collider2D b) => s_contacts.FindIndex(p => (p.a == a && p.b == b) || (p.a == b && p.b == a));

        static void Report(Collider2D a, Collider2D b, string message)
        {
            bool trigger = message.StartsWith("OnTrigger");
            Deliver(a.gameObject, message, trigger ? b : (object)new Collision2D(b));
            Deliver(b.gameObject, message, trigger ? a : (object)new Collision2D(a));
        }

        static void Deliver(GameObject go, string message, object arg)
        {
            if (!IsLive(go)) { return; }
            foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray()) { Send(m, message, arg); }
        }

        // ---- coroutines ----

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!IsLive(owner.gameObject))
            {
                Debug.LogException(new InvalidOperationException("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!"));
                return null;
            }
            var coroutine = new Coroutine { owner = owner, routine = routine };
            s_coroutines.Add(coroutine);
            Step(coroutine);
            return coroutine;
        }

        internal static void StopCoroutine(Coroutine coroutine)
        {
            if (coroutine == null) { return; }
            coroutine.done = true;
            s_coroutines.Remove(coroutine);
        }

        internal static void StopCoroutines(MonoBehaviour owner) => s_coroutines.FindAll(c => c.owner == owner).ForEach(StopCoroutine);

        static void Step(Coroutine coroutine)
        {
            bool running;
            try { running = coroutine.routine.MoveNext(); }
            catch (Exception e)
            {
                Debug.LogException(e);
                running = false;
            }
            if (!running)
            {
                StopCoroutine(coroutine);
                return;
            }
            coroutine.wait = coroutine.routine.Current;
            coroutine.frame = Time.frameCount;
            if (coroutine.wait is WaitForSeconds w) { coroutine.resumeAt = Time.time + w.seconds; }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in s_coroutines.ToArray())
            {
                if (c.done || endOfFrame != c.wait is WaitForEndOfFrame) { continue; }
                if (endOfFrame || (c.frame < Time.frameCount && Ready(c))) { Step(c); }
            }
        }

        static bool Ready(Coroutine c)
        {
            try
            {
                switch (c.wait)
                {
                    case WaitForSeconds _: return Time.time >= c.resumeAt;
                    case WaitUntil until: return until.predicate();
                    // In this stub, any other yielded value (a nested Coroutine, an AsyncOperation
                    // or WaitForFixedUpdate) lets the routine resume in the next frame's Update
                    // pass. Unity waits for a nested coroutine or operation to finish, and resumes
                    // after FixedUpdate for WaitForFixedUpdate.
                    default: return true;
                }
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                StopCoroutine(c);
                return false;
            }
        }

        // ---- scenes ----

        internal static SceneData ActiveScene => s_scenes.FirstOrDefault();

        internal static AsyncOperation LoadOperation(int buildIndex, LoadSceneMode mode)
        {
            var op = new AsyncOperation();
            op.run = () =>
            {
                if (mode == LoadSceneMode.Single) { s_scenes.ToList().ForEach(UnloadNow); }
                var (path, build) = s_buildScenes[buildIndex];
                var scene = new SceneData { buildIndex = buildIndex, name = Path.GetFileNameWithoutExtension(path), building = true };
                s_scenes.Add(scene);
                s_building = scene;
                try { build(); }
                finally { s_building = null; scene.building = false; }
                foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && g.m_Scene == scene).ToList()) { Activate(go); }
                SceneManager.OnSceneLoaded(scene, mode);
            };
            return op;
        }

        internal static AsyncOperation Queue(AsyncOperation op)
        {
            s_sceneOperations.Add(op);
            return op;
        }

        internal static int BuildIndexOf(string scene) =>
            s_buildScenes.FindIndex(s => s.path == scene || Path.GetFileNameWithoutExtension(s.path) == scene);

        internal static void UnloadNow(SceneData scene)
        {
            foreach (GameObject go in s_objects.Where(g => g.transform.parent == null && g.m_Scene == scene).ToList()) { DestroyNow(go); }
            s_scenes.Remove(scene);
        }
    }
}
