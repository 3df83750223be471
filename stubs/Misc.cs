// Stand-in for Unity's animator, audio, cursor, application, log, UI, events and attributes.
// Written from what the game's scripts call; it is not Unity. Audio prints a line for each sound.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public string functionName;
        public float time;
    }

    public class AnimationClip : Object
    {
        public float length;
        internal readonly List<AnimationEvent> events = new List<AnimationEvent>();
        public void AddEvent(AnimationEvent evt) => events.Add(evt);
    }

    public class RuntimeAnimatorController : Object
    {
        public AnimationClip[] animationClips = new AnimationClip[0];
    }

    /// <summary>Stands in for an animator controller: a trigger, or a bool set true, plays the clip of that name.</summary>
    public class Animator : Behaviour
    {
        private static readonly Dictionary<int, string> names = new Dictionary<int, string>();
        internal static List<(Animator animator, float at, string function)> pending = new List<(Animator, float, string)>();
        public RuntimeAnimatorController runtimeAnimatorController;

        /// <summary>
        /// Here the hash is string.GetHashCode, which .NET randomizes per process, so ids change
        /// between runs; Unity's StringToHash gives the same id every run.
        /// </summary>
        public static int StringToHash(string name)
        {
            int hash = name.GetHashCode();
            names[hash] = name;
            return hash;
        }

        public void SetTrigger(string name) => Play(name);
        public void SetTrigger(int id) => Play(names[id]);
        /// <summary>
        /// Here SetBool(false) does nothing and a true value plays the clip of that name. Unity's
        /// SetBool only sets the parameter, and the controller's transitions act on it.
        /// </summary>
        public void SetBool(string name, bool value)
        {
            if (value) Play(name);
        }

        private void Play(string clipName)
        {
            var clip = runtimeAnimatorController?.animationClips.FirstOrDefault(c => c.name == clipName);
            if (clip != null)
                foreach (var e in clip.events) pending.Add((this, Time.time + e.time, e.functionName));
        }

        internal static void Fire()
        {
            foreach (var p in pending.Where(p => Time.time + 1e-4f >= p.at).ToList())
            {
                pending.Remove(p);
                if (p.animator && p.animator.gameObject.activeInHierarchy) p.animator.gameObject.SendMessage(p.function);
            }
        }
    }

    public class AudioClip : Object
    {
        public float length;
        public AudioClip(string name, float length) { this.name = name; this.length = length; }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float volume = 1;
        private float endsAt = float.NegativeInfinity;

        public bool isPlaying => loop ? endsAt == float.PositiveInfinity : Time.time < endsAt;

        public void Play()
        {
            endsAt = loop ? float.PositiveInfinity : Time.time + clip.length;
            Console.WriteLine($"[sound] {clip.name} starts{(loop ? " looping" : "")}");
        }

        public void Stop()
        {
            if (isPlaying) Console.WriteLine($"[sound] {clip.name} stops");
            endsAt = float.NegativeInfinity;
        }

        public void PlayOneShot(AudioClip oneShot) => Console.WriteLine($"[sound] {oneShot.name} plays once");

        public static void PlayClipAtPoint(AudioClip oneShot, Vector3 position) =>
            Console.WriteLine($"[sound] {oneShot.name} plays once at {position}");
    }

    public enum CursorLockMode { None, Locked, Confined }

    public static class Cursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }

    public static class Application
    {
        /// <summary>Set by Quit; the host reads it and ends.</summary>
        public static bool isQuitting;
        public static void Quit() => isQuitting = true;
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogWarning(object message) => Console.Error.WriteLine("Warning: " + message);
        public static void LogError(object message) => Console.Error.WriteLine("Error: " + message);
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1;
    }

    public class Sprite : Object { }
    public class Gradient { }
    public class ParticleSystem : Component { }
    public class Event { }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new() => new T();
    }

    public class SerializeField : Attribute { }
    public class TextAreaAttribute : Attribute { }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
    public class ContextMenu : Attribute
    {
        public readonly string menuItem;
        public ContextMenu(string itemName) => menuItem = itemName;
    }
    /// <summary>
    /// In this stub the attribute does nothing; Unity adds the required component when the script
    /// is added.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : Attribute { public RequireComponent(Type type) { } }
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName, menuName;
    }
}

namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
    }
}

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        private Action listeners;
        public void AddListener(Action call) => listeners += call;
        public void Invoke() => listeners?.Invoke();
    }
}

namespace UnityEngine.Serialization
{
    public class FormerlySerializedAs : Attribute { public FormerlySerializedAs(string oldName) { } }
}
