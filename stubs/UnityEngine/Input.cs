// Stand-in for the Input System (UnityEngine.InputSystem: Pointer, Mouse, InputActionMap, InputAction) and
// UnityEngine's Cursor, written from the calls in src/. The host sets controls and the pointer through
// Host.SetButton / Host.SetPointer (Host.Extras.cs).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum CursorMode { Auto }

    public static class Cursor
    {
        /// <summary>The texture last set, null for the system cursor; shown on the printed screen.</summary>
        internal static Texture2D Current;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Current = texture;
    }
}

namespace UnityEngine.InputSystem
{
    /// <summary>State of the keys and buttons by control name ("e", "space", "rightButton"...).</summary>
    internal static class Controls
    {
        private sealed class State { public bool Down, WentDown, PressedThisFrame; }
        private static readonly Dictionary<string, State> _states = new();

        private static State Get(string name)
        {
            if (!_states.TryGetValue(name, out var state)) _states[name] = state = new State();
            return state;
        }

        internal static void Set(string name, bool down)
        {
            var state = Get(name);
            if (down && !state.Down) state.WentDown = true;
            state.Down = down;
        }

        internal static bool IsDown(string name) => Get(name).Down;
        internal static bool PressedThisFrame(string name) => Get(name).PressedThisFrame;

        /// <summary>A press seen since the last frame counts in this one, even if already released.</summary>
        internal static void BeginFrame()
        {
            foreach (var state in _states.Values)
            {
                state.PressedThisFrame = state.WentDown;
                state.WentDown = false;
            }
        }

        internal static void Clear() => _states.Clear();

        /// <summary>"&lt;Keyboard&gt;/e" -> "e".</summary>
        internal static string NameOf(string path) => path.Substring(path.LastIndexOf('/') + 1);
    }

    public sealed class Vector2Control
    {
        internal Vector2 Value;
        public Vector2 ReadValue() => Value;
    }

    public class Pointer
    {
        public static Pointer current => Mouse.current;
        public Vector2Control position { get; } = new();
    }

    public sealed class Mouse : Pointer
    {
        public static new Mouse current { get; } = new();
    }

    public enum InputActionType { Value, Button }

    public sealed class InputActionMap : IDisposable
    {
        public InputActionMap(string name) { }
        public bool enabled { get; private set; }

        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(this);
            if (binding != null) action.AddBinding(binding);
            return action;
        }

        public void Enable() => enabled = true;
        public void Disable() => enabled = false;
        public void Dispose() => Disable();
    }

    public sealed class InputAction
    {
        private readonly InputActionMap _map;
        private readonly List<string> _controls = new();
        private readonly List<CompositeSyntax> _composites = new();

        internal InputAction(InputActionMap map) => _map = map;

        public bool enabled => _map.enabled;

        public InputAction AddBinding(string path)
        {
            _controls.Add(Controls.NameOf(path));
            return this;
        }

        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var syntax = new CompositeSyntax();
            _composites.Add(syntax);
            return syntax;
        }

        /// <summary>The Vector2 of the 2DVector composites (digital input normalized), the one furthest from zero;
        /// default while disabled. src/ reads only Vector2.</summary>
        public T ReadValue<T>() where T : struct
        {
            Vector2 best = Vector2.zero;
            if (enabled)
                foreach (var composite in _composites)
                {
                    Vector2 v = composite.Read();
                    if (v.sqrMagnitude > best.sqrMagnitude) best = v;
                }
            return (T)(object)best;
        }

        public bool WasPressedThisFrame() => enabled && _controls.Exists(Controls.PressedThisFrame);
    }

    /// <summary>The parts of a "2DVector" composite: Up, Down, Left, Right.</summary>
    public sealed class CompositeSyntax
    {
        private readonly Dictionary<string, string> _parts = new(StringComparer.OrdinalIgnoreCase);

        public CompositeSyntax With(string part, string path)
        {
            _parts[part] = Controls.NameOf(path);
            return this;
        }

        private float Axis(string part) => _parts.TryGetValue(part, out var control) && Controls.IsDown(control) ? 1f : 0f;

        internal Vector2 Read() => new Vector2(Axis("Right") - Axis("Left"), Axis("Up") - Axis("Down")).normalized;
    }
}
