// Stand-in for the host's input side of the engine (keys, mouse buttons, pointer) and the per-run state of the UI /
// input / audio part, written for the example and the tests.
using UnityEngine.InputSystem;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static partial class Host
    {
        /// <summary>A key or mouse button goes down or up; names as in bindings without the device:
        /// "e", "w", "upArrow", "1", "space", "escape", "leftButton", "rightButton"...</summary>
        public static void SetButton(string control, bool down) => Controls.Set(control, down);

        /// <summary>Moves the mouse pointer (screen pixels).</summary>
        public static void SetPointer(Vector2 screenPosition) => Mouse.current.position.Value = screenPosition;

        /// <summary>Controls up, pointer at 0, system cursor, scene 1 with no listeners, PlayerPrefs read again.</summary>
        static partial void ResetExtras()
        {
            Controls.Clear();
            SetPointer(Vector2.zero);
            Cursor.Current = null;
            SceneManager.Reset();
            PlayerPrefs.Reload();
        }

        static partial void BeginFrameExtras() => Controls.BeginFrame();
    }
}
