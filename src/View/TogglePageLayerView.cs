/*
 * Keeps a UI element directly above its page layer in sibling order while the Toggle on the same
 * object is on, and directly below it while the toggle is off. Both rect transforms must share a
 * parent. The order is applied in Awake, again on enable, and on each value change.
 */
using UnityEngine;
using UnityEngine.UI;

namespace View
{
    [RequireComponent(typeof(Toggle))]
    public sealed class TogglePageLayerView : MonoBehaviour
    {
        [Header("Layer")]
        [SerializeField] private RectTransform _pageLayer;
        [SerializeField] private RectTransform _layerTarget;

        private Toggle _toggle;

        private void Awake()
        {
            _toggle = GetComponent<Toggle>();

            if (_layerTarget == null)
            {
                // Defaults to the toggle object's own rect transform.
                _layerTarget = transform as RectTransform;
            }

            ApplyLayer(_toggle.isOn);
        }

        private void OnEnable()
        {
            _toggle.onValueChanged.AddListener(OnValueChanged);
            ApplyLayer(_toggle.isOn);
        }

        private void OnDisable()
        {
            _toggle.onValueChanged.RemoveListener(OnValueChanged);
        }

        private void OnValueChanged(bool isOn)
        {
            ApplyLayer(isOn);
        }

        private void ApplyLayer(bool isSelected)
        {
            if (_pageLayer == null || _layerTarget == null)
            {
                return;
            }

            // Sibling indices only compare within one parent, so mismatched parents log a warning
            // and leave the order unchanged.
            if (_pageLayer.parent != _layerTarget.parent)
            {
                Debug.LogWarning(
                    $"{nameof(TogglePageLayerView)}: Page Layer и Layer Target должны быть внутри одного родителя.",
                    this
                );
                return;
            }

            if (isSelected)
            {
                MoveAbovePage();
            }
            else
            {
                MoveBelowPage();
            }
        }

        private void MoveAbovePage()
        {
            int pageIndex = _pageLayer.GetSiblingIndex();
            int targetIndex = _layerTarget.GetSiblingIndex();

            // SetSiblingIndex removes the target first, which shifts later siblings down. With the
            // page at 3 and the target at 1, the target goes to 3, just after the page, which has
            // moved to 2. With the target at 5, it goes to 4.
            int newIndex = targetIndex < pageIndex
                ? pageIndex
                : pageIndex + 1;

            _layerTarget.SetSiblingIndex(newIndex);
        }

        private void MoveBelowPage()
        {
            int pageIndex = _pageLayer.GetSiblingIndex();
            int targetIndex = _layerTarget.GetSiblingIndex();

            // With the page at 3 and the target at 1, index 2 puts the target just before the
            // page. With the target at 5, index 3 puts it just before the page, which moves to 4.
            int newIndex = targetIndex < pageIndex
                ? pageIndex - 1
                : pageIndex;

            _layerTarget.SetSiblingIndex(Mathf.Max(0, newIndex));
        }
    }
}
