// Stand-in for UnityEngine.UI (Selectable, Button, Toggle, Slider, Image) and UnityEngine's CanvasGroup and
// RectTransformUtility, written from the calls in src/. Listener lists are not serialized, so a clone gets its own.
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
        protected bool CanBeClicked()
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
            if (CanBeClicked()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [SerializeField] private bool _isOn;
        public UnityEvent<bool> onValueChanged { get; } = new();

        public bool isOn
        {
            get => _isOn;
            set
            {
                if (_isOn == value) return;
                _isOn = value;
                onValueChanged.Invoke(value);
            }
        }

        public void SetIsOnWithoutNotify(bool value) => _isOn = value;

        public void OnPointerClick(PointerEventData eventData)
        {
            if (CanBeClicked()) isOn = !isOn;
        }

        protected internal override string ScreenContent() => _isOn ? "on" : "off";
    }

    public class Slider : Selectable
    {
        public float minValue;
        public float maxValue = 1f;
        [SerializeField] private float _value;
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
        [SerializeField] private float _fillAmount = 1f;

        public float fillAmount
        {
            get => _fillAmount;
            set => _fillAmount = Mathf.Clamp01(value);
        }

        /// <summary>The sprite's name, with the fill when it is below 1; nothing when transparent.</summary>
        protected internal override string ScreenContent()
        {
            if (color.a <= 0f) return null;
            string fill = _fillAmount < 1f ? "fill " + Fmt.F(_fillAmount) : null;
            if (sprite == null) return fill;
            return fill == null ? sprite.name : sprite.name + " " + fill;
        }
    }
}
