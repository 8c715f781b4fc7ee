// Stand-in for UnityEngine.UI (Selectable, Button, Toggle, ToggleGroup, Slider, Image) and UnityEngine's CanvasGroup and
// RectTransformUtility, written from the calls in src/. Listeners are not copied by Instantiate, as in Unity.
using System;
using System.Globalization;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
        public bool interactable = true;
        public bool blocksRaycasts = true;
    }

    public static class RectTransformUtility
    {
        /// <summary>A screen rect of sizeDelta × lossyScale centred on the transform's position.</summary>
        public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam = null)
        {
            Vector3 center = rect.position, scale = rect.lossyScale;
            return Mathf.Abs(screenPoint.x - center.x) <= rect.sizeDelta.x * scale.x / 2f
                && Mathf.Abs(screenPoint.y - center.y) <= rect.sizeDelta.y * scale.y / 2f;
        }
    }

    internal static class Fmt
    {
        internal static string F(float v) => v.ToString("0.00", CultureInfo.InvariantCulture);
    }
}

namespace UnityEngine.UI
{
    public class Selectable : MonoBehaviour
    {
        public bool interactable = true;

        /// <summary>Interactable, active, enabled, and no CanvasGroup above it turned off.</summary>
        public bool IsInteractable()
        {
            if (!interactable || !enabled || !gameObject.activeInHierarchy) return false;
            for (Transform t = transform; t != null; t = t.parent)
            {
                var group = t.GetComponent<CanvasGroup>();
                if (group != null && group.enabled && !group.interactable) return false;
            }
            return true;
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public UnityEvent onClick { get; } = new();

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        private bool _isOn;
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged { get; } = new();

        public bool isOn
        {
            get => _isOn;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        // In a group one active toggle stays on: turning one on turns the others off; the last one on cannot go off.
        private void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            var others = group == null ? new Toggle[0]
                : System.Array.FindAll(FindObjectsOfType<Toggle>(), t => t != this && t.group == group);
            _isOn = value || group != null && System.Array.TrueForAll(others, t => !t._isOn);
            if (_isOn) foreach (var other in others) other.Set(false, notify);
            if (notify) onValueChanged.Invoke(_isOn);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            if (IsInteractable()) isOn = !isOn;
        }

        protected internal override string ScreenContent() => _isOn ? "on" : "off";
    }

    /// <summary>The scene's tab groups: one toggle of the group is on (no switching off).</summary>
    public class ToggleGroup : MonoBehaviour { }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        private float _value;
        public UnityEvent<float> onValueChanged { get; } = new();

        public float value
        {
            get => _value;
            set
            {
                float clamped = Mathf.Clamp(value, minValue, maxValue);
                if (_value == clamped) return;
                _value = clamped;
                onValueChanged.Invoke(clamped);
            }
        }

        public void SetValueWithoutNotify(float value) => _value = Mathf.Clamp(value, minValue, maxValue);

        protected internal override string ScreenContent() => "value " + Fmt.F(_value);
    }

    public class Image : MonoBehaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
        private float _fillAmount = 1f;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        /// <summary>The sprite's name, with the fill when it is below 1 and the clockwise turn of a rotated image;
        /// nothing when transparent.</summary>
        protected internal override string ScreenContent()
        {
            if (color.a <= 0f) return null;
            string fill = _fillAmount < 1f ? "fill " + Fmt.F(_fillAmount) : null;
            string content = sprite == null ? fill : fill == null ? sprite.name : sprite.name + " " + fill;
            Vector3 up = transform.localRotation * Vector3.up;
            int turned = (int)MathF.Round(Mathf.Repeat(MathF.Atan2(up.x, up.y) / Mathf.Deg2Rad, 360f)) % 360;
            return content == null || turned == 0 ? content : $"{content}, turned {turned}°";
        }
    }
}
