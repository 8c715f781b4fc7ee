using UnityEngine;
using UnityEngine.UI;

namespace View
{
    /// <summary>
    /// Fill bar for a current/max value; the visibility mode decides whether a full or empty bar
    /// is shown.
    /// </summary>
    public sealed class ValueBarView : MonoBehaviour
    {
        [SerializeField] private GameObject _root;
        [SerializeField] private Image _fillImage;
        [SerializeField] private ValueBarVisibilityMode _visibilityMode = ValueBarVisibilityMode.Always;

        public void Render(float current, float max)
        {
            // A max of 0 or less reads as empty.
            float fill = max > 0f ? Mathf.Clamp01(current / max) : 0f;
            _fillImage.fillAmount = fill;

            bool hidden = _visibilityMode switch
            {
                ValueBarVisibilityMode.HideWhenFull => fill >= 1f,
                ValueBarVisibilityMode.HideWhenEmpty => fill <= 0f,
                ValueBarVisibilityMode.HideWhenFullOrEmpty => fill >= 1f || fill <= 0f,
                _ => false,
            };
            SetVisible(!hidden);
        }

        public void Hide()
        {
            SetVisible(false);
        }

        private void SetVisible(bool isVisible)
        {
            (_root != null ? _root : gameObject).SetActive(isVisible);
        }
    }
}
