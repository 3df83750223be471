// Stand-in for Unity's Input System: actions with their phases, the PlayerInput component and the keyboard.
// Written from what the game's scripts call; it is not the Input System. Press and Release are the host's side.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    [Serializable]
    public class InputAction
    {
        public event Action<CallbackContext> started, performed, canceled;
        private bool isEnabled;

        public void Enable() => isEnabled = true;
        public void Disable() => isEnabled = false;

        /// <summary>Host side: the bound control is actuated with a value (started, then performed).</summary>
        public void Press(object value = null)
        {
            if (!isEnabled) return;
            Raise(started, new CallbackContext(InputActionPhase.Started, value));
            Raise(performed, new CallbackContext(InputActionPhase.Performed, value));
        }

        /// <summary>Host side: the bound control goes back to rest (canceled).</summary>
        public void Release()
        {
            if (isEnabled) Raise(canceled, new CallbackContext(InputActionPhase.Canceled, null));
        }

        private static void Raise(Action<CallbackContext> handlers, CallbackContext context)
        {
            foreach (var handler in handlers?.GetInvocationList() ?? new Delegate[0])
                Engine.Guard(() => ((Action<CallbackContext>)handler)(context));
        }

        public struct CallbackContext
        {
            private readonly InputActionPhase phase;
            private readonly object value;
            internal CallbackContext(InputActionPhase phase, object value) { this.phase = phase; this.value = value; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() where T : struct => value is T v ? v : default;
        }
    }

    public enum InputActionPhase { Started, Performed, Canceled }

    public class PlayerInput : MonoBehaviour { }

    public class KeyControl
    {
        public string displayName { get; internal set; }
        public bool wasPressedThisFrame { get; internal set; }
    }

    public class Keyboard
    {
        public static Keyboard current { get; } = new Keyboard();
        public readonly IReadOnlyList<KeyControl> allKeys;

        private Keyboard()
        {
            var names = Enumerable.Range('A', 26).Select(c => ((char)c).ToString())
                .Concat(Enumerable.Range(1, 10).Select(n => (n % 10).ToString()))
                .Concat(new[] { "Space", "Enter", "Tab", "Backspace", "Escape" });
            allKeys = names.Select(n => new KeyControl { displayName = n }).ToList();
        }

        /// <summary>Host side: presses the key of that display name for this frame; false if there is none.</summary>
        public bool Press(string displayName)
        {
            var key = allKeys.FirstOrDefault(k => string.Equals(k.displayName, displayName, StringComparison.OrdinalIgnoreCase));
            if (key != null) key.wasPressedThisFrame = true;
            return key != null;
        }

        internal void ReleaseAll()
        {
            foreach (var key in allKeys) key.wasPressedThisFrame = false;
        }
    }
}
