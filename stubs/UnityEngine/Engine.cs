// A stand-in for Unity: the engine's loop. The player program (stubs/Player) and the tests drive it:
// Engine.Frame runs one frame in Unity's order (Start, Update, coroutines, end of frame, destroys),
// Engine.Clear empties the scene, Engine.Prefab and Engine.ResourcesFolder serve Resources.Load.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool done;
        internal int yieldFrame;
        object waitingOn;
        double resumeAt;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        internal bool AtEndOfFrame { get { return waitingOn is WaitForEndOfFrame; } }

        internal bool Ready()
        {
            if (waitingOn is WaitForSeconds) return Engine.now + 1e-6 >= resumeAt;
            if (waitingOn is Coroutine c) return c.done;
            return true;
        }

        internal void Step()
        {
            bool more;
            try
            {
                more = routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (!more || done)
            {
                Stop();
                return;
            }
            yieldFrame = Engine.frame;
            waitingOn = routine.Current;
            if (waitingOn is WaitForSeconds w) resumeAt = Engine.now + w.seconds;
            if (waitingOn is IEnumerator nested) waitingOn = owner.StartCoroutine(nested);
        }

        internal void Stop()
        {
            done = true;
            owner.coroutines.Remove(this);
        }
    }

    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Behaviour> behaviours = new List<Behaviour>();
        internal static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
        internal static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        internal static int frame;
        internal static double now;
        static int suspended;
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();

        /// <summary>While true, new GameObjects are assets (prefabs): outside the scene, with no lifecycle.</summary>
        public static bool AssetMode;

        /// <summary>The folder Resources.Load reads files from (the game's Assets/Resources).</summary>
        public static string ResourcesFolder = "Resources";

        /// <summary>Registers a prefab under a Resources path.</summary>
        public static void Prefab(string path, GameObject prefab) { assets[path] = prefab; }

        /// <summary>Every GameObject in the scene.</summary>
        public static IEnumerable<GameObject> Objects { get { return objects.Where(o => !o.destroyed).ToArray(); } }

        /// <summary>Runs one frame of dt seconds of game time.</summary>
        public static void Frame(float dt)
        {
            frame++;
            // Time.timeScale is never read here, so deltaTime and time are not scaled by it as
            // they are in Unity, and WaitForSeconds waits unscaled time too.
            Time.deltaTime = dt;
            now += dt;
            Time.time = (float)now;
            Behaviour[] all = behaviours.ToArray();
            foreach (Behaviour b in all)
            {
                if (b.isActiveAndEnabled && b.awoken && !b.started)
                {
                    b.started = true;
                    Call(b, "Start");
                }
            }
            // Only Start and Update are sent; LateUpdate and FixedUpdate, which Unity also calls
            // every frame, never run in this stub.
            foreach (Behaviour b in all)
            {
                if (b.isActiveAndEnabled && b.started) Call(b, "Update");
            }
            foreach (Coroutine c in Running())
            {
                if (!c.done && !c.AtEndOfFrame && c.yieldFrame < frame && c.Ready()) c.Step();
            }
            foreach (Coroutine c in Running())
            {
                if (!c.done && c.AtEndOfFrame) c.Step();
            }
            foreach (KeyValuePair<Object, float> d in pendingDestroys.ToArray())
            {
                if (d.Value <= now + 1e-6)
                {
                    pendingDestroys.Remove(d);
                    DestroyNow(d.Key);
                }
            }
        }

        /// <summary>Destroys every object, so that a new scene can be built.</summary>
        public static void Clear()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go);
            objects.Clear();
            behaviours.Clear();
            pendingDestroys.Clear();
            assets.Clear();
            Input.mousePosition = Vector3.zero;
            Application.quitRequested = false;
        }

        static IEnumerable<Coroutine> Running()
        {
            return behaviours.OfType<MonoBehaviour>().SelectMany(b => b.coroutines).ToArray();
        }

        internal static void Call(Behaviour b, string name)
        {
            MethodInfo m = Find(b.GetType(), name);
            if (m == null) return;
            try
            {
                // A Start or other message method returning IEnumerator is invoked here but its
                // enumerator is dropped without running its body, whereas Unity runs it as a
                // coroutine.
                m.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
            }
        }

        static MethodInfo Find(Type type, string name)
        {
            string key = type.FullName + "." + name;
            MethodInfo found;
            if (methods.TryGetValue(key, out found)) return found;
            for (Type t = type; t != null && t.Assembly != typeof(Engine).Assembly; t = t.BaseType)
            {
                found = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                if (found != null) break;
            }
            methods[key] = found;
            return found;
        }

        internal static IEnumerable<Behaviour> BehavioursBelow(GameObject go)
        {
            return go.GetComponentsInChildren<Behaviour>(true);
        }

        internal static void Added(Component c)
        {
            Behaviour b = c as Behaviour;
            if (b == null || c.gameObject.isAsset) return;
            behaviours.Add(b);
            if (suspended > 0 || !c.gameObject.activeInHierarchy) return;
            b.awoken = true;
            Call(b, "Awake");
            if (b.isActiveAndEnabled) Call(b, "OnEnable");
        }

        internal static void ActivationChanged(GameObject root, List<Behaviour> before)
        {
            foreach (Behaviour b in BehavioursBelow(root))
            {
                if (before.Contains(b) && !b.isActiveAndEnabled) Call(b, "OnDisable");
                if (!b.gameObject.activeInHierarchy && b is MonoBehaviour m) m.StopAllCoroutines();
            }
            foreach (Behaviour b in BehavioursBelow(root))
            {
                if (!b.gameObject.activeInHierarchy || b.gameObject.isAsset) continue;
                if (!b.awoken)
                {
                    b.awoken = true;
                    Call(b, "Awake");
                }
                if (!before.Contains(b) && b.isActiveAndEnabled) Call(b, "OnEnable");
            }
        }

        static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            GameObject go = obj as GameObject;
            if (go != null)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyNow(c);
                go.transform.SetParentRaw(null);
                go.destroyed = true;
                objects.Remove(go);
                return;
            }
            Component comp = (Component)obj;
            Behaviour b = comp as Behaviour;
            if (b != null)
            {
                if (b.isActiveAndEnabled) Call(b, "OnDisable");
                if (b.awoken) Call(b, "OnDestroy");
                if (b is MonoBehaviour m) m.StopAllCoroutines();
                behaviours.Remove(b);
            }
            comp.destroyed = true;
            if (!(comp is Transform)) comp.gameObject.components.Remove(comp);
        }

        internal static Object Clone(Object original, Transform parent)
        {
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            bool assetMode = AssetMode;
            AssetMode = false;
            suspended++;
            GameObject copy;
            try
            {
                copy = CloneTree(source, map);
                copy.name = source.name + "(Clone)";
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                }
                if (parent != null) copy.transform.SetParentRaw(parent);
            }
            finally
            {
                suspended--;
                AssetMode = assetMode;
            }
            if (copy.activeInHierarchy) ActivationChanged(copy, new List<Behaviour>());
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.SetActiveRaw(source.activeSelf);
            map[source] = copy;
            map[source.transform] = copy.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform || c.destroyed) continue;
                map[c] = copy.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.children)
            {
                CloneTree(child.gameObject, map).transform.SetParentRaw(copy.transform);
            }
            return copy;
        }

        static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                bool engineType = t.Assembly == typeof(Engine).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    // Readonly, NonSerialized and UnityEvent fields are not copied, so a clone's
                    // UnityEvents keep only what its constructor gave them, unlike Unity, which
                    // copies serialized events with their persistent listeners.
                    if (f.IsInitOnly || f.IsNotSerialized || typeof(Events.UnityEventBase).IsAssignableFrom(f.FieldType)) continue;
                    if (!engineType && !f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    object value = f.GetValue(from);
                    Object asObject = value as Object;
                    Object mapped;
                    if (asObject != null && map.TryGetValue(asObject, out mapped)) value = mapped;
                    // The value is assigned as it is, so a list, array or serializable class
                    // object is shared between original and clone, unlike Unity's Instantiate,
                    // which deep-copies serialized data.
                    f.SetValue(to, value);
                }
            }
        }
    }
}
