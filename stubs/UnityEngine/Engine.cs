// Stand-in for the Unity player loop: object registry, MonoBehaviour messages, coroutines, Destroy,
// Instantiate, scene loading, and the serialized-field restore that Unity's loader does for a scene.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        private static List<GameObject> all = new List<GameObject>();
        private static List<GameObject> roots = new List<GameObject>();
        private static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        private static List<Coroutine> coroutines = new List<Coroutine>();
        private static List<KeyValuePair<int, Action>> posted = new List<KeyValuePair<int, Action>>();
        private static List<Object> destroyQueue = new List<Object>();
        private static List<KeyValuePair<string, AsyncOperation>> loads = new List<KeyValuePair<string, AsyncOperation>>();
        private static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();
        private static int building;

        /// <summary>Builders of the scenes by name, registered by the stand-in player.</summary>
        public static Dictionary<string, Action> Scenes = new Dictionary<string, Action>();
        public static string ActiveScene = "";
        public static int FrameCount;
        internal static bool BuildingAsset;

        public static IEnumerable<GameObject> Roots => roots.Where(r => !r.destroyed).ToList();

        internal static void Register(GameObject go)
        {
            all.Add(go);
            if (!go.isAsset) roots.Add(go);
        }

        internal static void AddRoot(GameObject go) { if (!go.isAsset) roots.Add(go); }
        internal static int RootIndex(GameObject go) => roots.IndexOf(go);

        internal static void Detach(Transform t)
        {
            if (t.parentTransform != null) t.parentTransform.children.Remove(t);
            else roots.Remove(t.gameObject);
        }

        private static bool Live(GameObject go) => !go.destroyed && !go.isAsset;

        internal static void Added(Component c)
        {
            if (!(c is MonoBehaviour mb)) return;
            behaviours.Add(mb);
            if (building == 0 && Live(c.gameObject) && c.gameObject.activeInHierarchy) Wake(mb);
        }

        private static void Wake(MonoBehaviour mb)
        {
            if (!mb.awoken)
            {
                mb.awoken = true;
                Send(mb, "Awake");
            }
            if (mb.isActiveAndEnabled && !mb.destroyed) Send(mb, "OnEnable");
        }

        internal static void ActiveChanged(GameObject go, bool nowActive)
        {
            if (building > 0 || !Live(go)) return;
            if (nowActive) Activate(go);
            else Deactivate(go);
        }

        private static void Activate(GameObject go)
        {
            foreach (var g in go.Tree(false).ToList())
                foreach (var mb in g.Live.OfType<MonoBehaviour>().ToList())
                    if (g.activeInHierarchy && mb.enabled) Wake(mb);
        }

        private static void Deactivate(GameObject go)
        {
            foreach (var mb in go.Live.OfType<MonoBehaviour>().ToList())
                if (mb.enabled && mb.awoken) Send(mb, "OnDisable");
            foreach (var child in go.transform.children.ToList())
                if (child.gameObject.active) Deactivate(child.gameObject);
        }

        internal static void EnabledChanged(MonoBehaviour mb, bool enabled)
        {
            if (building > 0 || !Live(mb.gameObject)) return;
            if (enabled) Wake(mb);
            else if (mb.awoken) Send(mb, "OnDisable");
        }

        private static MethodInfo Message(Type type, string name)
        {
            string key = type.FullName + ":" + name;
            if (messages.TryGetValue(key, out var found)) return found;
            MethodInfo m = null;
            for (var t = type; t != null && m == null && t != typeof(MonoBehaviour); t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length <= 1);
            messages[key] = m;
            return m;
        }

        /// <summary>Calls a message by name; an exception is logged, as the Unity player does.</summary>
        public static object Send(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Message(mb.GetType(), name);
            if (m == null) return null;
            try
            {
                var result = m.Invoke(mb, m.GetParameters().Length == 0 ? null : args);
                if (name == "Start" && result is IEnumerator routine) StartCoroutine(mb, routine);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
                return null;
            }
        }

        /// <summary>An exception in game code is logged and the loop goes on, as in Unity.</summary>
        internal static void Report(Exception e) => Debug.LogError("Exception: " + e);

        private static void Safe(Action action)
        {
            try { action(); }
            catch (Exception e) { Report(e); }
        }

        private static IEnumerable<MonoBehaviour> Running()
        {
            behaviours.RemoveAll(b => b.destroyed);
            return behaviours.Where(b => !b.gameObject.isAsset).ToList();
        }

        /// <summary>Runs one frame of the player loop.</summary>
        public static void Frame()
        {
            FrameCount++;
            Time.Advance();
            foreach (var mb in Running())
                if (!mb.destroyed && mb.awoken && !mb.started && mb.isActiveAndEnabled)
                {
                    mb.started = true;
                    Send(mb, "Start");
                }
            foreach (var name in new[] { "FixedUpdate", "Update" })
                foreach (var mb in Running())
                    if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, name);
            foreach (var co in coroutines.ToList()) Resume(co);
            coroutines.RemoveAll(c => c.done);
            var due = posted.Where(p => p.Key <= FrameCount).ToList();
            posted.RemoveAll(p => p.Key <= FrameCount);
            foreach (var p in due) Safe(p.Value);
            foreach (var mb in Running())
                if (!mb.destroyed && mb.started && mb.isActiveAndEnabled) Send(mb, "LateUpdate");
            Input.EndFrame();
            foreach (var obj in destroyQueue.ToList()) DestroyNow(obj);
            destroyQueue.Clear();
            foreach (var load in loads.ToList())
            {
                loads.Remove(load);
                LoadNow(load.Key);
                load.Value.isDone = true;
            }
        }

        /// <summary>Runs an action on a later frame, as the outside SDKs answer.</summary>
        public static void Post(Action action, int frames = 1) => posted.Add(new KeyValuePair<int, Action>(FrameCount + frames, action));

        /// <summary>Sends a message to every running behaviour (OnApplicationPause).</summary>
        public static void Broadcast(string name, params object[] args)
        {
            foreach (var mb in Running())
                if (!mb.destroyed && mb.isActiveAndEnabled) Send(mb, name, args);
        }

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
        {
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine { owner = owner };
            co.stack.Push(routine);
            coroutines.Add(co);
            Step(co);
            return co;
        }

        private static void Resume(Coroutine co)
        {
            if (co.done) return;
            if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy) { co.done = true; return; }
            if (co.waitUntil != null && !co.waitUntil()) return;
            Step(co);
        }

        private static void Step(Coroutine co)
        {
            while (!co.done)
            {
                var top = co.stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Report(e); co.done = true; return; }
                if (!more)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                var current = top.Current;
                if (current is IEnumerator nested) { co.stack.Push(nested); continue; }
                if (current is WaitForSeconds wait)
                {
                    float until = Time.time + wait.seconds - 0.0001f;
                    co.waitUntil = () => Time.time >= until;
                }
                else if (current is AsyncOperation op) co.waitUntil = () => op.isDone;
                else if (current is Coroutine other) co.waitUntil = () => other == null || other.done;
                else
                {
                    int frame = FrameCount;
                    co.waitUntil = () => FrameCount > frame;
                }
                return;
            }
        }

        internal static void Destroy(Object obj)
        {
            if (obj != null && !destroyQueue.Contains(obj)) destroyQueue.Add(obj);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                if (go.activeInHierarchy && Live(go)) Deactivate(go);
                Detach(go.transform);
                foreach (var g in go.Tree(true).ToList())
                {
                    foreach (var mb in g.Live.OfType<MonoBehaviour>().ToList())
                        if (mb.awoken) Send(mb, "OnDestroy");
                    foreach (var c in g.components) c.destroyed = true;
                    g.destroyed = true;
                }
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.isActiveAndEnabled) Send(mb, "OnDisable");
                    Send(mb, "OnDestroy");
                }
                c.destroyed = true;
                c.gameObject.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        internal static void DontDestroyOnLoad(Object obj)
        {
            var go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.keep = true;
        }

        internal static AsyncOperation LoadScene(string name)
        {
            var op = new AsyncOperation();
            loads.Add(new KeyValuePair<string, AsyncOperation>(name, op));
            return op;
        }

        /// <summary>Destroys the roots not kept by DontDestroyOnLoad, builds the scene, then wakes it.</summary>
        public static void LoadNow(string name)
        {
            foreach (var root in Roots.Where(r => !r.keep).ToList()) DestroyNow(root);
            ActiveScene = name;
            var before = new HashSet<GameObject>(roots);
            building++;
            try { Scenes[name](); }
            finally { building--; }
            foreach (var root in roots.Where(r => !before.Contains(r)).ToList())
                if (root.activeInHierarchy) Activate(root);
        }

        internal static IEnumerable<Object> Find(Type type, bool includeInactive)
        {
            foreach (var go in all.ToList())
            {
                if (go.destroyed || (!includeInactive && (go.isAsset || !go.activeInHierarchy))) continue;
                if (type.IsInstanceOfType(go)) yield return go;
                foreach (var c in go.Live.ToList())
                    if (type.IsInstanceOfType(c)) yield return c;
            }
        }

        internal static Object Instantiate(Object original, Transform parent)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new ArgumentException("Instantiate: not a GameObject or Component");
            var map = new Dictionary<Object, Object>();
            building++;
            GameObject clone;
            try
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component from) CopyFields(from, pair.Value, map);
                clone.transform.SetParent(parent, false);
            }
            finally { building--; }
            if (clone.activeInHierarchy) Activate(clone);
            return original is GameObject ? clone : map[original];
        }

        private static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            var clone = new GameObject(source.name) { active = source.active, tag = source.tag };
            map[source] = clone;
            map[source.transform] = clone.transform;
            foreach (var c in source.Live.Where(c => !(c is Transform)))
                map[c] = clone.AddComponent(c.GetType());
            foreach (var child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(clone.transform, false);
            return clone;
        }

        internal static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            for (var t = type; t != null && t != typeof(object); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (!f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                        yield return f;
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        private static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (var f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), map));
        }

        private static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
            var type = value.GetType();
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                var copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map), i);
                return copy;
            }
            if (value is IList list)
            {
                var copy = (IList)Activator.CreateInstance(type);
                foreach (var item in list) copy.Add(CopyValue(item, map));
                return copy;
            }
            var result = Activator.CreateInstance(type, true);
            CopyFields(value, result, map);
            return result;
        }
    }
}
