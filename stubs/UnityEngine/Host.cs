// Stand-in for the Unity player loop: the host's entry points (frames, printed screen, prefabs, reset) and the
// engine's messages, written for src/, the example and the tests.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static partial class Host
    {
        internal static readonly List<Transform> Roots = new();
        internal static readonly List<Component> Components = new();
        private static readonly List<(Object obj, float at)> _pendingDestroys = new();
        private static readonly Dictionary<(Type, string), MethodInfo> _methods = new();
        private static double _fixedAccumulator;
        internal static bool InFrame { get; private set; }

        internal static IEnumerable<GameObject> SceneRoots =>
            Roots.Where(t => t.gameObject.InScene).Select(t => t.gameObject).ToArray();

        static partial void ResetExtras();
        static partial void BeginFrameExtras();
        static partial void EndFrameExtras();

        /// <summary>One frame of 1 / Application.targetFrameRate seconds (1/60 when it is not set).</summary>
        public static void Frame() => Frame(Application.targetFrameRate > 0 ? 1f / Application.targetFrameRate : 1f / 60f);

        public static void Frame(float seconds)
        {
            Compact();
            InFrame = true;
            Time.frameCount++;
            Time.unscaledDeltaTime = seconds;
            Time.unscaledTime += seconds;
            Time._deltaTime = seconds * Time.timeScale;
            Time._time += Time._deltaTime;
            BeginFrameExtras();
            RunStarts();
            _fixedAccumulator += Time._deltaTime;
            // Unity limits the time one frame can hand to fixed steps (Time.maximumDeltaTime, a
            // third of a second by default). This loop has no such cap, so a 1-second frame with
            // fixedDeltaTime 0.02 runs 50 FixedUpdate and trigger passes before Update.
            while (_fixedAccumulator >= Time.fixedDeltaTime - 1e-6)
            {
                _fixedAccumulator -= Time.fixedDeltaTime;
                Time._fixedTime += Time.fixedDeltaTime;
                Time._inFixedStep = true;
                try
                {
                    Broadcast("FixedUpdate");
                    Physics.CheckTriggers();
                }
                finally { Time._inFixedStep = false; }
            }
            RunStarts();
            Broadcast("Update");
            Broadcast("LateUpdate");
            for (int i = 0; i < _pendingDestroys.Count; i++)
                if (_pendingDestroys[i].at <= Time.time)
                {
                    var obj = _pendingDestroys[i].obj;
                    _pendingDestroys.RemoveAt(i--);
                    DestroyNow(obj);
                }
            InFrame = false;
            Compact();
            EndFrameExtras();
        }

        /// <summary>Takes that hierarchy out of the scene: it gets no messages and is not found; Instantiate of it
        /// gives live scene objects. The root is made active (clones are active), without messages.</summary>
        public static void MakePrefab(GameObject root)
        {
            foreach (var t in Tree(root.transform))
            {
                t.gameObject.IsPrefab = true;
                foreach (var c in t.gameObject._components) c._enabledSent = false;
            }
            root.SetActive(true);
        }

        /// <summary>Destroys every scene object (DontDestroyOnLoad ones too); time back to 0, timeScale 1,
        /// targetFrameRate unset.</summary>
        public static void Reset()
        {
            bool wasInFrame = InFrame;
            InFrame = false;
            foreach (var root in SceneRoots) DestroyNow(root);
            _pendingDestroys.Clear();
            Compact();
            // Prefabs stay usable but are no longer listed.
            Roots.Clear();
            Components.Clear();
            Physics.Clear();
            Time.frameCount = 0;
            Time._time = Time._fixedTime = Time._deltaTime = Time.unscaledTime = Time.unscaledDeltaTime = 0f;
            Time.timeScale = 1f;
            Application.targetFrameRate = -1;
            _fixedAccumulator = 0;
            InFrame = wasInFrame;
            ResetExtras();
        }

        /// <summary>Prints the active scene objects with visible content to Console.Out, indented by depth.</summary>
        public static void PrintScreen()
        {
            var sb = new StringBuilder();
            foreach (var root in SceneRoots) Print(root, 0, sb);
            if (Cursor.Current != null) sb.AppendLine("Cursor: " + Cursor.Current.name);
            Console.Out.Write(sb.ToString());
        }

        private static bool Print(GameObject go, int depth, StringBuilder sb)
        {
            if (!go.activeInHierarchy) return false;
            var parts = new List<string>();
            foreach (var c in go._components)
            {
                if (c is CanvasGroup g && g.enabled && g.alpha <= 0f) return false;
                var text = c.EnabledSelf && !c._destroyed ? c.ScreenContent() : null;
                if (text != null) parts.Add(text);
            }
            int start = sb.Length;
            sb.Append(' ', depth * 2).Append(go.name);
            if (parts.Count > 0) sb.Append(": ").Append(string.Join(" | ", parts));
            sb.AppendLine();
            bool shown = parts.Count > 0;
            foreach (var child in go.transform._children.ToArray()) shown |= Print(child.gameObject, depth + 1, sb);
            if (!shown) sb.Length = start;
            return shown;
        }

        internal static IEnumerable<Transform> Tree(Transform t) =>
            new[] { t }.Concat(t._children.ToArray().SelectMany(Tree));

        // Sends Awake / OnEnable / OnDisable so the component matches its object's state.
        internal static void Refresh(Component c)
        {
            var go = c.gameObject;
            bool live = !c._destroyed && go.InScene && go.activeInHierarchy;
            if (live && !c._awoken)
            {
                c._awoken = true;
                Send(c, "Awake");
                live = !c._destroyed && go.InScene && go.activeInHierarchy;
            }
            bool on = live && c.EnabledSelf;
            if (on && !c._enabledSent)
            {
                c._enabledSent = true;
                Send(c, "OnEnable");
            }
            else if (!on && c._enabledSent)
            {
                c._enabledSent = false;
                Send(c, "OnDisable");
            }
        }

        internal static void Refresh(GameObject go)
        {
            foreach (var c in go._components.ToArray()) Refresh(c);
            foreach (var child in go.transform._children.ToArray()) Refresh(child.gameObject);
        }

        private static void RunStarts()
        {
            for (int i = 0; i < Components.Count; i++)
            {
                var c = Components[i];
                if (c._enabledSent && !c._started && !c._destroyed)
                {
                    c._started = true;
                    Send(c, "Start");
                }
            }
        }

        private static void Broadcast(string message)
        {
            for (int i = 0, n = Components.Count; i < n; i++)
            {
                var c = Components[i];
                if (c._enabledSent && c._started && !c._destroyed) Send(c, message);
            }
        }

        /// <summary>Calls the message method on a MonoBehaviour if its type has one; an exception is logged, as Unity does.</summary>
        internal static void Send(Component c, string message, object arg = null)
        {
            if (c is not MonoBehaviour) return;
            var type = c.GetType();
            if (!_methods.TryGetValue((type, message), out var method))
            {
                for (var t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
                _methods[(type, message)] = method;
            }
            if (method == null) return;
            try
            {
                method.Invoke(c, method.GetParameters().Length == 0 ? null : new[] { arg });
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine($"Exception in {type.Name}.{message} on {c.name}: {e.InnerException}");
            }
        }

        internal static void DestroyLater(Object obj, float at) => _pendingDestroys.Add((obj, at));

        /// <summary>
        /// A Transform passed here falls to the last branch and is only flagged destroyed. It gets
        /// no messages and stays in its object's component list. Unity instead refuses to destroy a
        /// Transform and logs an error.
        /// </summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj == null) return;
            if (obj is GameObject go)
            {
                var tree = Tree(go.transform).Select(t => t.gameObject).ToArray();
                go.SetActive(false);
                foreach (var o in tree)
                    foreach (var c in o._components.ToArray())
                        if (c._awoken && !c._destroyed) Send(c, "OnDestroy");
                go.transform.Siblings.Remove(go.transform);
                foreach (var o in tree)
                {
                    o._destroyed = true;
                    foreach (var c in o._components) c._destroyed = true;
                }
            }
            else if (obj is Component c && c is not Transform)
            {
                c._destroyed = true;
                Refresh(c);
                if (c._awoken) Send(c, "OnDestroy");
                c.gameObject._components.Remove(c);
            }
            else obj._destroyed = true;
        }

        private static void Compact()
        {
            Components.RemoveAll(c => c._destroyed);
        }
    }
}
