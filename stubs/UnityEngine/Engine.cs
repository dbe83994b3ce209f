// Stand-in for the Unity engine's player loop, which the real engine runs and scripts never see.
// It keeps the scene's objects, calls the scripts' messages in the engine's order (Awake and
// OnEnable when an object comes alive, then each frame: Start, triggers, Update, coroutines and
// delayed calls, LateUpdate, delayed destroys) and is stepped by the host or a test with a time
// step. There is no renderer: what the game shows is printed as one line named after its object.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
    public static class Engine
    {
        public static TextWriter Output = Console.Out;
        public static event Action OnReset;
        public static readonly List<Exception> Exceptions = new List<Exception>();
        public static bool QuitRequested;

        static readonly List<GameObject> objects = new List<GameObject>();
        static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        static readonly List<Animation> animations = new List<Animation>();
        internal static readonly List<Collider> colliders = new List<Collider>();
        static readonly List<Coroutine> coroutines = new List<Coroutine>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
        static readonly HashSet<GameObject> kept = new HashSet<GameObject>();
        static readonly Dictionary<string, MethodInfo> methods = new Dictionary<string, MethodInfo>();
        static int loading;

        class Invocation
        {
            public MonoBehaviour target;
            public string method;
            public float due;
        }

        /// <summary>
        /// The screen of this build: one line named after the object that shows something.
        /// </summary>
        public static void Print(GameObject go, string text)
        {
            Output.WriteLine("[" + go.name + "] " + text);
        }

        internal static void Report(Exception e)
        {
            if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
            Exceptions.Add(e);
            Output.WriteLine("Exception: " + e);
        }

        internal static IEnumerable<GameObject> SceneObjects() { return objects.ToArray(); }

        // ---------------------------------------------------------------- objects

        internal static void Register(GameObject go) { objects.Add(go); }

        internal static void ComponentAdded(Component c)
        {
            if (c.gameObject.isAsset) return;
            if (c is Animation a) animations.Add(a);
            if (c is Collider col) colliders.Add(col);
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                if (loading == 0) AwakePending();
            }
            else if (!(c is MonoBehaviour) && c.gameObject.activeInHierarchy)
            {
                c.OnEngineActivated();
            }
        }

        /// <summary>
        /// While loading (a scene being built, a clone being made) Awake waits until the whole
        /// hierarchy stands, as when the engine loads a scene.
        /// </summary>
        public static IDisposable Loading()
        {
            loading++;
            return new LoadScope();
        }

        class LoadScope : IDisposable
        {
            bool ended;

            public void Dispose()
            {
                if (ended) return;
                ended = true;
                if (--loading == 0) AwakePending();
            }
        }

        /// <summary>
        /// Makes a hierarchy a prefab: an asset outside the scene that is never awoken or updated,
        /// only instantiated.
        /// </summary>
        public static void MakeAsset(GameObject root)
        {
            foreach (Transform t in root.GetComponentsInChildren<Transform>(true))
            {
                GameObject go = t.gameObject;
                go.isAsset = true;
                objects.Remove(go);
                foreach (Component c in go.components)
                    Unregister(c);
            }
        }

        static void AwakePending()
        {
            bool progress = true;
            while (progress)
            {
                progress = false;
                foreach (MonoBehaviour mb in behaviours.ToArray())
                {
                    if (mb.awoken || mb.destroyed || !mb.gameObject.activeInHierarchy) continue;
                    mb.awoken = true;
                    progress = true;
                    LifeCycle life = LifeCycle.Of(mb.GetType());
                    if (life.update != null) mb.updateCall = (Action)Delegate.CreateDelegate(typeof(Action), mb, life.update);
                    if (life.lateUpdate != null) mb.lateUpdateCall = (Action)Delegate.CreateDelegate(typeof(Action), mb, life.lateUpdate);
                    Call(mb, life.awake, null);
                    RefreshEnabled(mb);
                }
            }
        }

        internal static void ActivationChanged(GameObject go)
        {
            if (go.activeInHierarchy && loading == 0) AwakePending();
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                foreach (Component c in t.gameObject.components.ToArray())
                {
                    if (c is MonoBehaviour mb) RefreshEnabled(mb);
                    else if (t.gameObject.activeInHierarchy) c.OnEngineActivated();
                }
        }

        /// <summary>
        /// Calls OnEnable or OnDisable when a script's enabled-and-active state flips; an object
        /// that goes inactive loses its coroutines.
        /// </summary>
        internal static void RefreshEnabled(MonoBehaviour mb)
        {
            if (!mb.awoken) return;
            bool on = mb.isActiveAndEnabled;
            if (!mb.gameObject.activeInHierarchy) StopCoroutines(mb, c => true);
            if (on == mb.enabledCalled) return;
            mb.enabledCalled = on;
            LifeCycle life = LifeCycle.Of(mb.GetType());
            Call(mb, on ? life.onEnable : life.onDisable, null);
        }

        internal static void KeepOnLoad(Object target)
        {
            GameObject go = target is Component c ? c.gameObject : target as GameObject;
            // Any object keeps its whole root hierarchy here, so a child object or its component
            // keeps its topmost ancestor; Unity's DontDestroyOnLoad works only on root objects and
            // warns about any other.
            if (go != null) kept.Add(go.transform.root.gameObject);
        }

        internal static void ScheduleDestroy(Object obj, float t)
        {
            destroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform.children.ToArray()) DestroyNow(child.gameObject);
                foreach (Component c in go.components.ToArray()) DestroyComponent(c);
                go.destroyed = true;
                go.transform.SetParent(null, false);
                objects.Remove(go);
                kept.Remove(go);
            }
            else if (obj is Component comp)
            {
                if (comp is Transform) DestroyNow(comp.gameObject);
                else
                {
                    DestroyComponent(comp);
                    comp.gameObject.components.Remove(comp);
                }
            }
            else obj.destroyed = true;
        }

        static void Unregister(Component c)
        {
            if (c is MonoBehaviour mb) behaviours.Remove(mb);
            if (c is Animation a) animations.Remove(a);
            if (c is Collider col) colliders.Remove(col);
        }

        static void DestroyComponent(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                if (mb.enabledCalled) Call(mb, LifeCycle.Of(mb.GetType()).onDisable, null);
                mb.enabledCalled = false;
                StopCoroutines(mb, x => true);
                CancelInvokes(mb);
                if (mb.awoken) Call(mb, LifeCycle.Of(mb.GetType()).onDestroy, null);
            }
            Unregister(c);
            c.destroyed = true;
        }

        // ---------------------------------------------------------------- Instantiate

        internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
        {
            if (ReferenceEquals(original, null) || original.destroyed)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is Component oc ? oc.gameObject : original as GameObject;
            if (source == null)
            {
                Object copy = (Object)Activator.CreateInstance(original.GetType(), true);
                CopyFields(original, copy, new Dictionary<Object, Object>());
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone;
            using (Loading())
            {
                clone = CloneTree(source, map);
                clone.name = source.name + "(Clone)";
                if (parent != null) clone.transform.SetParent(parent, false);
                if (parent == null || position.HasValue)
                {
                    clone.transform.position = position ?? source.transform.position;
                    clone.transform.rotation = rotation ?? source.transform.rotation;
                }
                foreach (KeyValuePair<Object, Object> pair in map)
                    if (pair.Key is Component from && !(from is Transform)) CopyFields(from, pair.Value, map);
            }
            return map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.layer = source.layer;
            go.tag = source.tag;
            go.activeSelfFlag = source.activeSelfFlag;
            go.transform.localPosition = source.transform.localPosition;
            go.transform.localRotation = source.transform.localRotation;
            go.transform.localScale = source.transform.localScale;
            map[source] = go;
            map[source.transform] = go.transform;
            foreach (Component c in source.components)
            {
                if (c is Transform) continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
                ComponentAdded(copy);
            }
            foreach (Transform child in source.transform.children)
                CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        /// <summary>
        /// Copies what the engine serializes (public fields and [SerializeField] ones), pointing
        /// references into the copied hierarchy at the copy's own parts.
        /// </summary>
        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            for (Type t = from.GetType(); t != null && t != typeof(Component) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute)) || !Serialized(f.FieldType)) continue;
                    if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
        }

        static bool Serialized(Type type)
        {
            if (type.IsArray) return Serialized(type.GetElementType());
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>)) return Serialized(type.GetGenericArguments()[0]);
            return type.IsValueType || type == typeof(string) || typeof(Object).IsAssignableFrom(type)
                || (type.IsClass && type.IsDefined(typeof(SerializableAttribute), false) && type.Assembly == typeof(Engine).Assembly && !typeof(Delegate).IsAssignableFrom(type));
        }

        static object Remap(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type type = value.GetType();
            if (type.IsValueType || value is string) return value;
            if (value is Array array)
            {
                Array items = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) items.SetValue(Remap(array.GetValue(i), map), i);
                return items;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value) list.Add(Remap(item, map));
                return list;
            }
            object copy = Activator.CreateInstance(type, true);
            CopyFields(value, copy, map);
            return copy;
        }

        // ---------------------------------------------------------------- messages

        internal static MethodInfo FindMethod(Type type, string name, object arg)
        {
            string key = type.FullName + ":" + name + ":" + (arg == null ? "" : arg.GetType().FullName);
            if (methods.TryGetValue(key, out MethodInfo found)) return found;
            for (Type t = type; t != null && found == null; t = t.BaseType)
                foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (m.Name != name) continue;
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 0 || (ps.Length == 1 && (arg == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(arg))))
                    {
                        found = m;
                        if (ps.Length == (arg == null ? 0 : 1)) break;
                    }
                }
            methods[key] = found;
            return found;
        }

        internal static object Call(object target, MethodInfo method, object[] args)
        {
            if (method == null) return null;
            try
            {
                return method.Invoke(target, args);
            }
            catch (Exception e)
            {
                Report(e);
                return null;
            }
        }

        static void Run(Action action)
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Report(e);
            }
        }

        // ---------------------------------------------------------------- coroutines and invokes

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null) return null;
            if (!owner.gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            co.Step();
            if (!co.done) coroutines.Add(co);
            return co;
        }

        internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in coroutines.ToArray())
                if (co.owner == owner && which(co))
                {
                    co.done = true;
                    coroutines.Remove(co);
                }
        }

        internal static void AddInvoke(MonoBehaviour target, string method, float time)
        {
            invokes.Add(new Invocation { target = target, method = method, due = Time.time + time });
        }

        internal static void CancelInvokes(MonoBehaviour target)
        {
            invokes.RemoveAll(i => i.target == target);
        }

        // ---------------------------------------------------------------- the frame

        /// <summary>
        /// Runs one frame that lasts dt seconds of real time (game time runs at Time.timeScale).
        /// </summary>
        public static void Step(float dt)
        {
            Time.Advance(dt);
            Input.BeginFrame();
            SceneManagement.SceneManager.ProgressLoads();

            foreach (MonoBehaviour mb in behaviours.ToArray())
            {
                if (mb.started || !mb.awoken || !mb.isActiveAndEnabled) continue;
                mb.started = true;
                object result = Call(mb, LifeCycle.Of(mb.GetType()).start, null);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
            }

            // Physics steps exactly once per Step here, whatever dt is; Unity instead steps
            // physics on a fixed time step, zero or more times in a frame.
            Physics.Simulate();

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.updateCall != null && mb.started && mb.isActiveAndEnabled) Run(mb.updateCall);
            foreach (Animation a in animations.ToArray())
                if (a.isActiveAndEnabled) a.Advance(Time.deltaTime);

            foreach (Coroutine co in coroutines.ToArray())
            {
                if (co.done) continue;
                if (co.owner.destroyed || !co.owner.gameObject.activeInHierarchy)
                {
                    co.done = true;
                    coroutines.Remove(co);
                    continue;
                }
                if (!co.Ready()) continue;
                co.Step();
                if (co.done) coroutines.Remove(co);
            }

            foreach (Invocation inv in invokes.ToArray())
            {
                if (Time.time < inv.due || !invokes.Contains(inv)) continue;
                invokes.Remove(inv);
                if (inv.target.destroyed) continue;
                Call(inv.target, FindMethod(inv.target.GetType(), inv.method, null), null);
            }

            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.lateUpdateCall != null && mb.started && mb.isActiveAndEnabled) Run(mb.lateUpdateCall);

            foreach (KeyValuePair<Object, float> d in destroys.ToArray())
            {
                if (d.Value > Time.time) continue;
                destroys.Remove(d);
                DestroyNow(d.Key);
            }
        }

        /// <summary>
        /// Steps frames of a fixed length for the given seconds of real time.
        /// </summary>
        public static void Run(float seconds, float dt = 1f / 60f)
        {
            for (float t = 0; t < seconds - dt * 0.5f; t += dt) Step(dt);
        }

        /// <summary>
        /// Ends the program's life as the engine does on quit: OnApplicationQuit to every script,
        /// then the saved preferences are written.
        /// </summary>
        public static void Quit()
        {
            // This stub sends only OnApplicationQuit and never tears the scene down, unlike Unity,
            // which after OnApplicationQuit also sends OnDisable and then OnDestroy to the
            // remaining scripts.
            foreach (MonoBehaviour mb in behaviours.ToArray())
                Call(mb, LifeCycle.Of(mb.GetType()).onApplicationQuit, null);
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Empties the world and the clock, for a fresh start (each test begins with one).
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject go in objects)
            {
                go.destroyed = true;
                foreach (Component c in go.components) c.destroyed = true;
            }
            objects.Clear();
            behaviours.Clear();
            animations.Clear();
            colliders.Clear();
            coroutines.Clear();
            invokes.Clear();
            destroys.Clear();
            kept.Clear();
            Exceptions.Clear();
            loading = 0;
            QuitRequested = false;
            Time.Reset();
            Input.Reset();
            Cursor.visible = true;
            Screen.Reset();
            PlayerPrefs.Reload();
            SceneManagement.SceneManager.Reset();
            if (OnReset != null) OnReset();
        }

        internal static void UnloadScene()
        {
            foreach (GameObject go in objects.ToArray())
                if (!go.destroyed && ReferenceEquals(go.transform.parent, null) && !kept.Contains(go)) DestroyNow(go);
        }

        class LifeCycle
        {
            static readonly Dictionary<Type, LifeCycle> cache = new Dictionary<Type, LifeCycle>();
            public MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy, onApplicationQuit;

            public static LifeCycle Of(Type type)
            {
                if (cache.TryGetValue(type, out LifeCycle life)) return life;
                life = new LifeCycle
                {
                    awake = Find(type, "Awake"),
                    onEnable = Find(type, "OnEnable"),
                    start = Find(type, "Start"),
                    update = Find(type, "Update"),
                    lateUpdate = Find(type, "LateUpdate"),
                    onDisable = Find(type, "OnDisable"),
                    onDestroy = Find(type, "OnDestroy"),
                    onApplicationQuit = Find(type, "OnApplicationQuit")
                };
                cache[type] = life;
                return life;
            }

            static MethodInfo Find(Type type, string name)
            {
                for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    MethodInfo m = t.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                    if (m != null) return m;
                }
                return null;
            }
        }
    }
}
