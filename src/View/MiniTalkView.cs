/*
 * Shows a timed text bubble. Show writes the text, activates the root and runs a DOTween sequence
 * on a CanvasGroup: it fades in, holds, fades out, then deactivates the root and clears the text.
 * With the defaults the whole cycle lasts 0.3 + 5 + 0.3 = 5.6 seconds. Calling Show again restarts
 * from alpha 0.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
namespace View
{
    public sealed class MiniTalkView : MonoBehaviour
    {
        [SerializeField] private GameObject _talkRoot;
        [SerializeField] private TMP_Text _talkText;
        [Header("Animation Settings")]
        [SerializeField] private float _fadeDuration = 0.3f;
        [SerializeField] private float _showTime = 5f;
        private CanvasGroup _canvasGroup;
        private Sequence _currentSequence;
        private void Awake()
        {
            // Adds a CanvasGroup when the root lacks one, so the fade tweens always have a target.
            _canvasGroup = _talkRoot.GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
                _canvasGroup = _talkRoot.AddComponent<CanvasGroup>();
            _canvasGroup.alpha = 0;
            _talkRoot.SetActive(false);
        }
        public void Show(string text)
        {
            // Killing the running sequence stops its OnComplete from hiding or clearing the newly
            // shown text partway through.
            if (_currentSequence != null && _currentSequence.IsActive())
                _currentSequence.Kill();
            _talkText.text = text;
            _talkRoot.SetActive(true);
            _canvasGroup.alpha = 0;
            _currentSequence = DOTween.Sequence()
                .Append(_canvasGroup.DOFade(1f, _fadeDuration))
                .AppendInterval(_showTime)
                .Append(_canvasGroup.DOFade(0f, _fadeDuration))
                .OnComplete(() =>
                {
                    _talkRoot.SetActive(false);
                    _talkText.text = string.Empty;
                });
        }
        private void OnDestroy()
        {
            // Stops the tween so it does not keep driving the CanvasGroup after this component is
            // gone.
            if (_currentSequence != null && _currentSequence.IsActive())
                _currentSequence.Kill();
        }
    }
}
