// The host's part of the player's typed commands (see the README's table): frames, keys and mouse buttons, the
// pointer, and what the EventSystem does to UI objects. Every result comes from the game code through the scene.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using View;

namespace Example
{
    public sealed class Commands
    {
        private readonly Demo _demo;

        public Commands(Demo demo) => _demo = demo;

        /// <summary>Runs one command line; false after quit.</summary>
        public bool Execute(string line)
        {
            var a = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
            if (a.Length == 0 || a[0].StartsWith('#')) return true;
            switch (a[0])
            {
                case "wait": Frames(Seconds(a[1])); break;
                case "frames": Frames(int.Parse(a[1])); break;
                case "press":
                    Host.SetButton(a[1], true);
                    Host.Frame();
                    Host.SetButton(a[1], false);
                    break;
                case "hold":
                    Host.SetButton(a[1], true);
                    Frames(Seconds(a[2]));
                    Host.SetButton(a[1], false);
                    break;
                case "pointer": Host.SetPointer(new Vector2(Number(a[1]), Number(a[2]))); break;
                case "click": Ui<IPointerClickHandler>(a[1])?.OnPointerClick(Pointer()); break;
                case "slider":
                    var slider = Ui<Slider>(a[1]);
                    if (slider != null && slider.IsInteractable()) slider.value = Number(a[2]);
                    break;
                case "hover": Ui<IPointerEnterHandler>(a[1])?.OnPointerEnter(Pointer()); break;
                case "unhover": Ui<IPointerExitHandler>(a[1])?.OnPointerExit(Pointer()); break;
                case "drag": Drag(a[1], a[2]); break;
                case "footstep": UnityEngine.Object.FindObjectOfType<PlayerFootstepAnimationEventView>()?.gameObject.SendMessage("Footstep"); break;
                case "screen": Host.PrintScreen(); break;
                case "quit":
                    _demo.Quit();
                    return false;
                default: Console.WriteLine("unknown command: " + a[0]); break;
            }
            return true;
        }

        private static float Number(string text) => float.Parse(text, CultureInfo.InvariantCulture);

        /// <summary>Whole frames of 1 / Application.targetFrameRate seconds (1/60 when it is not set).</summary>
        private static int Seconds(string text) =>
            (int)Math.Round(Number(text) * (Application.targetFrameRate > 0 ? Application.targetFrameRate : 60));

        private static void Frames(int count)
        {
            for (int i = 0; i < count; i++) Host.Frame();
        }

        private static PointerEventData Pointer() => new(EventSystem.current) { position = Mouse.current.position.ReadValue() };

        /// <summary>The handler on the active object of that name, with the pointer moved onto it; null and a note when none.</summary>
        private T Ui<T>(string name) where T : class
        {
            var go = _demo.Find(name);
            var handler = go != null && go.activeInHierarchy ? go.GetComponent<T>() : null;
            if (handler == null) Console.WriteLine("no active " + name);
            else if (go.transform is RectTransform rect) Host.SetPointer(new Vector2(rect.position.x, rect.position.y));
            return handler;
        }

        /// <summary>Begin drag on the source, drag, then drop on the target's handler or release at the pointer (outside).</summary>
        private void Drag(string from, string to)
        {
            var release = Mouse.current.position.ReadValue();
            var source = Ui<IBeginDragHandler>(from);
            if (source == null) return;
            var data = Pointer();
            source.OnBeginDrag(data);
            var target = to == "outside" ? null : Ui<IDropHandler>(to);
            if (target == null) Host.SetPointer(release);
            data.position = Mouse.current.position.ReadValue();
            (source as IDragHandler)?.OnDrag(data);
            target?.OnDrop(data);
            (source as IEndDragHandler)?.OnEndDrag(data);
        }
    }
}
