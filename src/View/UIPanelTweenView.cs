using DG.Tweening;
using UnityEngine;

namespace View
{
    /// <summary>
    /// Fades and scales a UI panel in and out on unscaled time, so it animates while the game is
    /// paused. The panel starts hidden; a hidden panel's root is inactive.
    /// </summary>
    public sealed class UIPanelTweenView : MonoBehaviour
    {
        [SerializeField] private GameObject _root;

        [Header("Animation")]
        [SerializeField, Min(0f)] private float _duration = 0.2f;
        [SerializeField] private float _hiddenScale = 0.92f;
        [SerializeField] private Ease _showEase = Ease.OutBack;
        [SerializeField] private Ease _hideEase = Ease.InBack;

        private CanvasGroup _canvasGroup;
        private Vector3 _defaultScale;
        private Sequence _sequence;

        public bool IsVisible { get; private set; }

        private void Awake()
        {
            // Skipped when Show or HideInstant already ran, e.g. a Show that activated this object.
            if (_canvasGroup == null)
            {
                HideInstant();
            }
        }

        private void OnDestroy()
        {
            KillSequence();
        }

        public void Show()
        {
            Initialize();

            if (IsVisible)
            {
                return;
            }

            IsVisible = true;
            KillSequence();
            _root.SetActive(true);
            _canvasGroup.alpha = 0f;
            SetInteractable(false);
            _root.transform.localScale = _defaultScale * _hiddenScale;

            // Input comes on only when the panel is fully shown.
            _sequence = DOTween.Sequence()
                .Join(_canvasGroup.DOFade(1f, _duration))
                .Join(_root.transform.DOScale(_defaultScale, _duration).SetEase(_showEase))
                .SetUpdate(true)
                .OnComplete(() => SetInteractable(true));
        }

        public void Hide()
        {
            Initialize();

            // Already hidden or hiding: snap to the hidden state.
            if (!IsVisible)
            {
                HideInstant();
                return;
            }

            IsVisible = false;
            KillSequence();
            SetInteractable(false);

            _sequence = DOTween.Sequence()
                .Join(_canvasGroup.DOFade(0f, _duration))
                .Join(_root.transform.DOScale(_defaultScale * _hiddenScale, _duration).SetEase(_hideEase))
                .SetUpdate(true)
                .OnComplete(HideInstant);
        }

        public void ShowInstant()
        {
            Initialize();
            KillSequence();
            IsVisible = true;
            _root.SetActive(true);
            _canvasGroup.alpha = 1f;
            _root.transform.localScale = _defaultScale;
            SetInteractable(true);
        }

        public void HideInstant()
        {
            Initialize();
            KillSequence();
            IsVisible = false;
            _canvasGroup.alpha = 0f;
            _root.transform.localScale = _defaultScale;
            SetInteractable(false);
            _root.SetActive(false);
        }

        /// <summary>
        /// Runs on first use, which may come from another view's Awake before this one's.
        /// </summary>
        private void Initialize()
        {
            if (_canvasGroup != null)
            {
                return;
            }

            if (_root == null)
            {
                _root = gameObject;
            }

            _canvasGroup = _root.GetComponent<CanvasGroup>();

            if (_canvasGroup == null)
            {
                _canvasGroup = _root.AddComponent<CanvasGroup>();
            }

            _defaultScale = _root.transform.localScale;
        }

        private void SetInteractable(bool isInteractable)
        {
            _canvasGroup.interactable = isInteractable;
            _canvasGroup.blocksRaycasts = isInteractable;
        }

        private void KillSequence()
        {
            if (_sequence != null && _sequence.IsActive())
            {
                _sequence.Kill();
            }

            _sequence = null;
        }
    }
}
