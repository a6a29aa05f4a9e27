// Stand-in for the Unity engine's player loop: frames, messages, coroutines, Instantiate's copy,
// destroy and scene loading. The host program drives it with Engine.Step(); it is not Unity's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public const float step = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        static List<Coroutine> routines = new List<Coroutine>();
        static List<Tuple<Object, float>> doomed = new List<Tuple<Object, float>>();
        static Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
        static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
        static string pendingScene;
        internal static bool loading;
        static bool inFrame;
        internal static int frame;

        // One frame of a fixed step: Start, FixedUpdate, physics, Update, coroutines, the late
        // step, then pending destroys and scene loads.
        public static void Step()
        {
            inFrame = true;
            frame++;
            foreach (MonoBehaviour b in Behaviours().Where(b => !b.started))
            {
                if (Running(b))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            }
            // Each Step sends FixedUpdate exactly once and then Update once, while Unity runs
            // FixedUpdate as many times as the elapsed time calls for, which can be none or
            // several in one frame.
            Call("FixedUpdate");
            Physics2D.Step();
            Call("Update");
            Video.VideoPlayer.Advance();
            RunCoroutines();
            Call("LateUpdate");
            Renderer.CheckVisibility();
            foreach (Tuple<Object, float> d in doomed.Where(d => d.Item2 <= Time.time + 1e-4f).ToList())
            {
                doomed.Remove(d);
                Kill(d.Item1);
            }
            inFrame = false;
            if (pendingScene != null)
            {
                Load(pendingScene);
            }
        }

        static bool Running(MonoBehaviour b)
        {
            return !b.destroyed && b.enabled && b.gameObject.activeInHierarchy && b.gameObject.inScene;
        }

        internal static IEnumerable<GameObject> Live()
        {
            return objects.Where(go => go.inScene && go.activeInHierarchy).ToList();
        }

        static List<MonoBehaviour> Behaviours()
        {
            return Live().SelectMany(go => go.components).OfType<MonoBehaviour>().ToList();
        }

        static void Call(string message)
        {
            foreach (MonoBehaviour b in Behaviours())
            {
                if (b.started && Running(b))
                {
                    Send(b, message);
                }
            }
        }

        internal static MethodInfo Find(Type type, string name)
        {
            Tuple<Type, string> key = Tuple.Create(type, name);
            if (!methods.TryGetValue(key, out MethodInfo m))
            {
                for (Type t = type; t != null && m == null; t = t.BaseType)
                {
                    m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).FirstOrDefault(x => x.Name == name);
                }
                methods[key] = m;
            }
            return m;
        }

        // Sends a message found by name; an exception is logged as the engine logs it.
        internal static void Send(Component c, string message, object arg = null)
        {
            MethodInfo m = c is MonoBehaviour ? Find(c.GetType(), message) : null;
            if (m == null)
            {
                return;
            }
            try
            {
                m.Invoke(c, m.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                LogException(e.InnerException);
            }
        }

        internal static void SendToObject(GameObject go, string message, object arg = null)
        {
            foreach (Component c in go.components.ToList())
            {
                Send(c, message, arg);
            }
        }

        static void LogException(Exception e)
        {
            MethodBase site = e.TargetSite;
            Debug.LogError($"{e.GetType().Name}: {e.Message} (at {site?.DeclaringType?.Name}.{site?.Name})");
        }

        internal static void Wake(Component c)
        {
            if (!c.awoken)
            {
                c.awoken = true;
                c.OnAwake();
                Send(c, "Awake");
            }
            if (c is Behaviour b && b.enabled)
            {
                Send(c, "OnEnable");
            }
        }

        // The object became active in the scene: Awake (once) and OnEnable, children too.
        internal static void Wake(GameObject go)
        {
            if (loading || !go.inScene)
            {
                return;
            }
            foreach (Component c in go.components.ToList())
            {
                if (go.activeInHierarchy && !c.destroyed)
                {
                    Wake(c);
                }
            }
            foreach (Transform child in go.transform.children.ToList())
            {
                if (child.gameObject.activeSelf)
                {
                    Wake(child.gameObject);
                }
            }
        }

        // The object left the scene or was deactivated: its coroutines and its children's stop,
        // and its renderers count as unseen.
        internal static void Sleep(GameObject go)
        {
            foreach (Coroutine c in routines)
            {
                for (Transform t = c.owner.transform; t != null; t = t.parent)
                {
                    c.done |= ReferenceEquals(t.gameObject, go);
                }
            }
            foreach (Renderer r in Object.FindObjectsOfType<Renderer>(true))
            {
                r.visible &= r.gameObject.activeInHierarchy;
            }
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            Coroutine c = new Coroutine { routine = routine, owner = owner };
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the game object '{owner.name}' is inactive!");
                c.done = true;
                return c;
            }
            routines.Add(c);
            Advance(c);
            return c;
        }

        static void Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext())
                {
                    c.done = true;
                }
            }
            catch (Exception e)
            {
                c.done = true;
                LogException(e);
            }
            if (c.done)
            {
                return;
            }
            // Only a yielded Coroutine or WaitForSeconds changes the wait here, and any other
            // value waits one frame. That includes an IEnumerator, which Unity would instead run
            // as a nested coroutine and wait for until it finishes.
            object y = c.routine.Current;
            c.waitFor = y as Coroutine;
            c.resumeFrame = frame + 1;
            c.resumeTime = y is WaitForSeconds w ? Time.time + w.seconds : 0f;
        }

        static void RunCoroutines()
        {
            foreach (Coroutine c in routines.ToList())
            {
                if (c.done)
                {
                    continue;
                }
                bool ready = c.waitFor != null ? c.waitFor.done : frame >= c.resumeFrame && Time.time >= c.resumeTime - 1e-4f;
                if (ready)
                {
                    Advance(c);
                }
            }
            routines.RemoveAll(c => c.done);
        }

        // Inside a frame, or with a delay, the object goes at a frame's end once the time is up.
        // Asked for between frames with no delay, as by a typed click, it goes at once: the engine
        // handles a click inside a frame, so it is gone before the next frame's Update.
        internal static void Destroy(Object obj, float t)
        {
            if (ReferenceEquals(obj, null))
            {
                return;
            }
            if (!inFrame && t <= 0f)
            {
                Kill(obj);
                return;
            }
            doomed.Add(Tuple.Create(obj, Time.time + t));
        }

        static void Kill(Object obj)
        {
            // A Transform is removed here like any other component, while Unity refuses to destroy
            // a Transform. Neither branch sends OnDisable or OnDestroy to the destroyed
            // behaviours, which Unity does send.
            if (obj is Component c)
            {
                c.destroyed = true;
                c.gameObject.components.Remove(c);
                return;
            }
            GameObject go = (GameObject)obj;
            if (go.destroyed)
            {
                return;
            }
            Sleep(go);
            go.transform.SetParent(null);
            KillTree(go);
        }

        static void KillTree(GameObject go)
        {
            go.destroyed = true;
            objects.Remove(go);
            foreach (Component c in go.components)
            {
                c.destroyed = true;
            }
            foreach (Transform child in go.transform.children)
            {
                KillTree(child.gameObject);
            }
        }

        // Copies the template and its children as the engine's serialisation does: public and
        // [SerializeField] fields are copied, references into the copied hierarchy are pointed at
        // the copy, and other fields keep their initialisers.
        internal static T Instantiate<T>(T original, Transform parent, Tuple<Vector3, Quaternion> place) where T : Object
        {
            if (ReferenceEquals(original, null))
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original is Component oc ? oc.gameObject : (GameObject)(Object)original;
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CopyTree(source, map);
            copy.name = source.name + "(Clone)";
            foreach (KeyValuePair<object, object> pair in map.Where(p => p.Key is Component && !(p.Key is Transform)).ToList())
            {
                CopyFields(pair.Key, pair.Value, map);
            }
            if (parent != null)
            {
                copy.transform.parentTransform = parent;
                parent.children.Add(copy.transform);
            }
            if (place != null)
            {
                copy.transform.position = place.Item1;
                copy.transform.rotation = place.Item2;
            }
            if (copy.activeInHierarchy)
            {
                Wake(copy);
            }
            return (T)map[original];
        }

        static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActive(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Skip(1))
            {
                map[c] = copy.Add(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                GameObject childCopy = CopyTree(child.gameObject, map);
                childCopy.transform.parentTransform = copy.transform;
                copy.transform.children.Add(childCopy.transform);
            }
            return copy;
        }

        static void CopyFields(object source, object target, Dictionary<object, object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField)) || t.Assembly == typeof(Engine).Assembly;
                    if (serialized && !f.IsDefined(typeof(NonSerializedAttribute)) && !f.IsInitOnly)
                    {
                        f.SetValue(target, CopyValue(f.GetValue(source), map));
                    }
                }
            }
        }

        static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            if (value is Object)
            {
                return map.TryGetValue(value, out object mapped) ? mapped : value;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (value is IList list && type.IsGenericType)
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list)
                {
                    copy.Add(CopyValue(item, map));
                }
                return copy;
            }
            // A value of any other type, such as a dictionary or a class without [Serializable],
            // ends up shared by reference between the original and the copy. Unity does not
            // serialise such values, so there the copy's field keeps its initialiser.
            if (type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly != typeof(int).Assembly && type.Assembly != typeof(Engine).Assembly)
            {
                object copy = Activator.CreateInstance(type);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }

        public static void AddScene(string name, Action build)
        {
            scenes[name] = build;
        }

        // Outside a frame the scene loads at once; inside one, at the frame's end.
        internal static void LoadScene(string name)
        {
            pendingScene = name;
            if (!inFrame)
            {
                Load(name);
            }
        }

        static void Load(string name)
        {
            pendingScene = null;
            // Objects torn down by a scene load get no OnDisable or OnDestroy here, unlike in
            // Unity.
            foreach (GameObject go in objects.ToList())
            {
                KillTree(go);
            }
            objects.Clear();
            routines.Clear();
            doomed.Clear();
            Physics2D.contacts.Clear();
            loading = true;
            scenes[name]();
            loading = false;
            foreach (GameObject go in objects.Where(go => go.transform.parent == null).ToList())
            {
                if (go.activeSelf)
                {
                    Wake(go);
                }
            }
        }
    }
}
