// Stand-in for the Unity engine's scene, objects, messages, frame loop and coroutines.
// Written from what the game's scripts call; it is not Unity. Engine is the host's side.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public enum FindObjectsInactive { Exclude, Include }
    public enum FindObjectsSortMode { None }

    public class Object
    {
        private string objectName;
        internal bool destroyed;
        public virtual string name { get => objectName; set => objectName = value; }

        private static bool IsNull(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static bool operator ==(Object a, Object b) => ReferenceEquals(a, b) || (IsNull(a) && IsNull(b));
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && IsNull(this);
        public override int GetHashCode() => base.GetHashCode();

        public static GameObject Instantiate(GameObject original) => original.Clone(null, new Dictionary<object, object>(ReferenceEqualityComparer.Instance));
        public static void Destroy(Object obj) => Engine.toDestroy.Add(obj);
        /// <summary>
        /// Does nothing in this stub; Unity moves the object to a scene that survives scene loads,
        /// whereas NewScene here clears every object regardless.
        /// </summary>
        public static void DontDestroyOnLoad(Object obj) { }

        public static T[] FindObjectsByType<T>(FindObjectsInactive inactive, FindObjectsSortMode sortMode) where T : Object =>
            Engine.objects.Where(g => !g.destroyed && (inactive == FindObjectsInactive.Include || g.activeInHierarchy))
                .SelectMany(g => g.components).OfType<T>().ToArray();

        public static T FindFirstObjectByType<T>() where T : Object =>
            FindObjectsByType<T>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).FirstOrDefault();
    }

    public class GameObject : Object
    {
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }
        internal readonly List<Component> components = new List<Component>();
        private bool active = true;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            transform = new Transform { gameObject = this };
            components.Add(transform);
            Engine.objects.Add(this);
        }

        public bool activeSelf => active;
        public bool activeInHierarchy => active && !destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy && !Engine.loading) Engine.Activate(this, !was);
        }

        public T AddComponent<T>() where T : Component, new()
        {
            var component = new T { gameObject = this };
            Engine.FillSerialized(component);
            components.Add(component);
            if (component is MonoBehaviour mb && activeInHierarchy && !Engine.loading) Engine.Wake(mb);
            return component;
        }

        public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();

        public T GetComponentInChildren<T>()
        {
            if (!activeInHierarchy) return default;
            var own = GetComponent<T>();
            if (own != null) return own;
            foreach (var child in transform.children)
            {
                var found = child.gameObject.GetComponentInChildren<T>();
                if (found != null) return found;
            }
            return default;
        }

        public void SendMessage(string methodName)
        {
            // When no script has the method, nothing happens here, unlike Unity's default, which
            // logs an error that the message has no receiver; only methods without parameters are
            // found.
            foreach (var mb in components.OfType<MonoBehaviour>().ToList()) Engine.Call(mb, methodName);
        }

        /// <summary>
        /// A tag that is not defined gives null in this stub, unlike Unity, which throws a
        /// UnityException.
        /// </summary>
        public static GameObject FindGameObjectWithTag(string tag) =>
            Engine.objects.FirstOrDefault(g => g.tag == tag && g.activeInHierarchy);

        internal GameObject Clone(Transform parent, Dictionary<object, object> map)
        {
            var copy = new GameObject(name + "(Clone)") { tag = tag, layer = layer, active = active };
            map[this] = copy;
            map[transform] = copy.transform;
            copy.transform.SetParent(parent, false);
            copy.transform.localPosition = transform.localPosition;
            copy.transform.localRotation = transform.localRotation;
            copy.transform.localScale = transform.localScale;
            foreach (var c in components.Where(c => !(c is Transform)))
            {
                var cc = (Component)Activator.CreateInstance(c.GetType());
                cc.gameObject = copy;
                if (c is Behaviour b) ((Behaviour)cc).enabled = b.enabled;
                copy.components.Add(cc);
                map[c] = cc;
            }
            foreach (var child in transform.children.ToList()) child.gameObject.Clone(copy.transform, map);
            // Every instance field, private and non-serialized ones included, is copied by
            // reference here, so the clone shares lists and serializable objects with the
            // original; Unity copies serialized data into new objects and leaves non-serialized
            // fields as a new instance has them.
            foreach (var c in components.Where(c => !(c is Transform)))
                foreach (var f in Engine.Fields(c.GetType()))
                {
                    var v = f.GetValue(c);
                    f.SetValue(map[c], v != null && map.TryGetValue(v, out var mapped) ? mapped : v);
                }
            if (parent == null && copy.activeInHierarchy && !Engine.loading) Engine.Activate(copy, true);
            return copy;
        }
    }

    public class Component : Object
    {
        public GameObject gameObject { get; internal set; }
        public Transform transform => gameObject.transform;
        public string tag => gameObject.tag;
        public override string name { get => gameObject.name; set => gameObject.name = value; }
        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
    }

    public class Behaviour : Component
    {
        private bool isEnabled = true;
        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (this is MonoBehaviour mb && mb.awoken && gameObject.activeInHierarchy)
                    Engine.Call(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class Coroutine
    {
        internal IEnumerator routine;
        internal MonoBehaviour owner;
        internal float resumeAt;
        internal int frame;
        internal bool waitsFixed, done;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // No check is made that the object is active; Unity refuses to start a coroutine on an
            // inactive GameObject and logs an error.
            var co = new Coroutine { routine = routine, owner = this };
            Engine.coroutines.Add(co);
            Engine.Step(co);
            return co;
        }

        public Coroutine StartCoroutine(string methodName) =>
            StartCoroutine((IEnumerator)Engine.Method(GetType(), methodName, 0).Invoke(this, null));

        public void StopAllCoroutines()
        {
            foreach (var co in Engine.coroutines.Where(c => c.owner == this)) co.done = true;
        }
    }

    public class WaitForSeconds
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public class WaitForSecondsRealtime : WaitForSeconds
    {
        public WaitForSecondsRealtime(float seconds) : base(seconds) { }
    }

    public class WaitForFixedUpdate { }

    public static class Time
    {
        public static float deltaTime { get; internal set; }
        public static float time { get; internal set; }
    }

    /// <summary>The host's side: builds a scene, wakes it and runs its frames.</summary>
    public static class Engine
    {
        private const float FixedStep = 0.02f;
        internal static List<GameObject> objects = new List<GameObject>();
        internal static List<Object> toDestroy = new List<Object>();
        internal static List<Coroutine> coroutines = new List<Coroutine>();
        internal static bool loading;
        private static float fixedTime;
        private static int frameCount;

        /// <summary>Drops the old scene; objects made from now on wait for Play to wake.</summary>
        public static void NewScene()
        {
            objects.Clear(); toDestroy.Clear(); coroutines.Clear();
            Animator.pending.Clear(); DG.Tweening.DOTween.tweens.Clear(); Physics.touching.Clear();
            Time.time = 0; fixedTime = 0; frameCount = 0;
            Application.isQuitting = false;
            loading = true;
        }

        /// <summary>Wakes every active object of the scene, as a scene load does.</summary>
        public static void Play()
        {
            loading = false;
            foreach (var g in objects.ToList())
                if (g.transform.parent == null && g.activeInHierarchy) Activate(g, true);
        }

        public static void Frame(float deltaTime)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            frameCount++;
            foreach (var mb in Live()) if (!mb.started) { mb.started = true; Call(mb, "Start"); }
            while (fixedTime + FixedStep <= Time.time + 1e-5f)
            {
                fixedTime += FixedStep;
                Broadcast("FixedUpdate");
                Physics.Step(FixedStep);
                foreach (var co in coroutines.Where(c => c.waitsFixed && !c.done).ToList()) { co.waitsFixed = false; Step(co); }
            }
            Broadcast("Update");
            foreach (var co in coroutines.ToList())
                if (!co.done && !co.waitsFixed && co.frame < frameCount && Time.time + 1e-4f >= co.resumeAt) Step(co);
            coroutines.RemoveAll(c => c.done);
            Animator.Fire();
            Broadcast("LateUpdate");
            // Tweens advance after LateUpdate here, whereas DOTween's default update type runs
            // them during Update.
            DG.Tweening.DOTween.Update(deltaTime);
            foreach (var o in toDestroy.ToList()) DestroyNow(o);
            toDestroy.Clear();
            InputSystem.Keyboard.current.ReleaseAll();
        }

        private static IEnumerable<MonoBehaviour> Live() =>
            objects.Where(g => g.activeInHierarchy).SelectMany(g => g.components).OfType<MonoBehaviour>()
                .Where(mb => mb.enabled && mb.awoken).ToList();

        private static void Broadcast(string message)
        {
            foreach (var mb in Live())
                if (mb.started && mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, message);
        }

        internal static void Step(Coroutine co)
        {
            co.frame = frameCount;
            bool more = false;
            Guard(() => more = co.routine.MoveNext());
            if (!more) { co.done = true; return; }
            var wait = co.routine.Current;
            // Any yielded value other than WaitForFixedUpdate or WaitForSeconds, a Coroutine or
            // nested IEnumerator included, resumes on the next frame here, whereas Unity waits for
            // a yielded Coroutine or enumerator to finish.
            co.waitsFixed = wait is WaitForFixedUpdate;
            co.resumeAt = wait is WaitForSeconds w ? Time.time + w.seconds : 0;
        }

        internal static void Activate(GameObject g, bool on)
        {
            foreach (var mb in g.components.OfType<MonoBehaviour>().ToList())
            {
                if (on && !mb.awoken) Wake(mb);
                else if (mb.enabled && mb.awoken && !mb.destroyed)
                {
                    Call(mb, on ? "OnEnable" : "OnDisable");
                    if (!on) mb.StopAllCoroutines();
                }
            }
            foreach (var child in g.transform.children.ToList())
                if (child.gameObject.activeSelf) Activate(child.gameObject, on);
        }

        internal static void Wake(MonoBehaviour mb)
        {
            mb.awoken = true;
            Call(mb, "Awake");
            if (mb.enabled) Call(mb, "OnEnable");
        }

        private static void DestroyNow(Object o)
        {
            if (o.destroyed) return;
            if (o is GameObject g)
            {
                foreach (var child in g.transform.children.ToList()) DestroyNow(child.gameObject);
                if (g.activeInHierarchy) Activate(g, false);
                foreach (var mb in g.components.OfType<MonoBehaviour>()) if (mb.awoken) Call(mb, "OnDestroy");
                foreach (var c in g.components) c.destroyed = true;
                g.transform.SetParent(null, false);
                objects.Remove(g);
            }
            else if (o is Component c)
            {
                if (c is MonoBehaviour mb && mb.awoken)
                {
                    if (mb.enabled && mb.gameObject.activeInHierarchy) Call(mb, "OnDisable");
                    mb.StopAllCoroutines();
                    Call(mb, "OnDestroy");
                }
                c.gameObject.components.Remove(c);
            }
            o.destroyed = true;
        }

        /// <summary>Runs a script's code; an exception is logged and the frame goes on, as in the engine.</summary>
        internal static void Guard(Action action)
        {
            try { action(); }
            catch (Exception e)
            {
                if (e is TargetInvocationException t && t.InnerException != null) e = t.InnerException;
                Debug.LogError(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
            }
        }

        internal static MethodInfo Method(Type type, string name, int parameters)
        {
            for (var t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                var m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == parameters);
                if (m != null) return m;
            }
            return null;
        }

        internal static void Call(MonoBehaviour mb, string name, params object[] args)
        {
            var m = Method(mb.GetType(), name, args.Length);
            if (m != null) Guard(() => m.Invoke(mb, args));
        }

        internal static IEnumerable<FieldInfo> Fields(Type type)
        {
            for (var t = type; t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    yield return f;
        }

        /// <summary>The serializer's part: empty lists, arrays, strings and serializable classes instead of null.</summary>
        internal static void FillSerialized(Component c)
        {
            foreach (var f in Fields(c.GetType()))
            {
                var t = f.FieldType;
                bool serialized = f.IsPublic || f.IsDefined(typeof(SerializeField));
                if (!serialized || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t)) continue;
                if (t == typeof(string)) f.SetValue(c, "");
                else if (t.IsArray) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
                else if (t.IsClass && (t.IsDefined(typeof(SerializableAttribute), false) || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
                    f.SetValue(c, Activator.CreateInstance(t));
            }
        }
    }
}
