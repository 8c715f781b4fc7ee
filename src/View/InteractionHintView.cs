/*
 * Fades a hint's root CanvasGroup in and out with DOTween. Show and Hide each kill the running
 * tween first, so a new call overrides a fade in progress. Hide deactivates the root once its
 * fade-out completes. The CanvasGroup is found or added lazily on the first call, and the root
 * defaults to this GameObject when none is assigned.
 */
using DG.Tweening;
using UnityEngine;

namespace View
{
    /// <summary>
    /// World hint, such as the interact key, that fades in and out; a hidden hint's root is
    /// inactive.
    /// </summary>
    public sealed class InteractionHintView : MonoBehaviour
    {
        [SerializeField] private GameObject _root;
        [SerializeField, Min(0f)] private float _fadeDuration = 0.15f;

        private CanvasGroup _canvasGroup;
        private Tween _tween;
        private bool _isVisible;

        private void OnDestroy()
        {
            KillTween();
        }

        public void Show()
        {
            Initialize();

            // A repeated Show while the hint is visible keeps the fade-in that is already running.
            if (_isVisible)
            {
                return;
            }

            _isVisible = true;
            // Killing a running fade-out also drops its OnComplete, so the root is not deactivated
            // after this Show. The fade-in then starts from the current alpha.
            KillTween();
            _root.SetActive(true);
            _tween = _canvasGroup.DOFade(1f, _fadeDuration);
        }

        public void Hide()
        {
            Initialize();

            // Hiding a hint that is already hidden still snaps it to alpha 0 with an inactive
            // root, which sets up its state on first use.
            if (!_isVisible)
            {
                HideImmediate();
                return;
            }

            _isVisible = false;
            KillTween();
            _tween = _canvasGroup.DOFade(0f, _fadeDuration).OnComplete(HideImmediate);
        }

        public void HideImmediate()
        {
            Initialize();
            KillTween();
            _isVisible = false;
            _canvasGroup.alpha = 0f;
            _root.SetActive(false);
        }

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

            _canvasGroup.alpha = 0f;
        }

        private void KillTween()
        {
            if (_tween != null && _tween.IsActive())
            {
                _tween.Kill();
            }

            _tween = null;
        }
    }
}
