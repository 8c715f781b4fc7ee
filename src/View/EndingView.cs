/*
 * Shows the end-of-game screen. Show turns on only the panel that matches the ending type, writes
 * the light and dark resource counts, fades the root's CanvasGroup from 0 to 1 and starts the
 * ending's looping music. Awake prepares the CanvasGroup, adding one if the root has none, and
 * hides the root, so Show depends on Awake having run. The sound service is filled by injection,
 * so the container must inject this view before Show is called.
 */
using DG.Tweening;
using Model;
using Presentation;
using TMPro;
using UnityEngine;
using Zenject;

namespace View
{
    /// <summary>
    /// Ending screen: the panel of the ending, the light and dark resource counts and the ending's
    /// music. It fades in on unscaled time, since the game is paused when it ends.
    /// </summary>
    public sealed class EndingView : MonoBehaviour, IGameEndingView
    {
        [Header("Root")]
        [SerializeField] private GameObject _root;

        [Header("Endings")]
        [SerializeField] private GameObject _lightDominancePanel;
        [SerializeField] private GameObject _darkDominancePanel;
        [SerializeField] private GameObject _undecidedPanel;
        [SerializeField] private GameObject _heartDestroyedPanel;

        [Header("Counts")]
        [SerializeField] private TMP_Text _lightCountText;
        [SerializeField] private TMP_Text _darkCountText;

        [Header("Animation")]
        [SerializeField, Min(0f)] private float _fadeDuration = 0.5f;

        [Inject] private ISoundService _soundService;

        private CanvasGroup _canvasGroup;
        private Tween _tween;

        private void Awake()
        {
            // The root is used without a null check, so it must be assigned, while the panels and
            // count texts are optional.
            _canvasGroup = _root.GetComponent<CanvasGroup>();
            if (_canvasGroup == null)
                _canvasGroup = _root.AddComponent<CanvasGroup>();
            _canvasGroup.alpha = 0f;
            _root.SetActive(false);
        }

        private void OnDestroy()
        {
            // This kills a fade that is still running when the view is destroyed, so the tween
            // does not keep driving a destroyed CanvasGroup.
            if (_tween != null && _tween.IsActive())
                _tween.Kill();
        }

        public void Show(GameEndingType endingType, int lightResourcesUsed, int darkResourcesUsed)
        {
            // All four panels are set on every call, so a panel from an earlier ending is switched
            // off. A missing panel is skipped.
            SetActive(_lightDominancePanel, endingType == GameEndingType.LightDominance);
            SetActive(_darkDominancePanel, endingType == GameEndingType.DarkDominance);
            SetActive(_undecidedPanel, endingType == GameEndingType.Undecided);
            SetActive(_heartDestroyedPanel, endingType == GameEndingType.HeartDestroyed);

            if (_lightCountText != null)
                _lightCountText.text = lightResourcesUsed.ToString();
            if (_darkCountText != null)
                _darkCountText.text = darkResourcesUsed.ToString();

            _root.SetActive(true);
            // Alpha is reset so that a repeated Show fades from zero again.
            _canvasGroup.alpha = 0f;
            _tween = _canvasGroup.DOFade(1f, _fadeDuration).SetUpdate(true);

            // HeartDestroyed, and any value not listed, falls through to the defeat music.
            _soundService.PlayLoop(endingType switch
            {
                GameEndingType.LightDominance => SoundType.DayWinBackgroundMusic,
                GameEndingType.DarkDominance => SoundType.NightWinBackgroundMusic,
                GameEndingType.Undecided => SoundType.NeutralWinBackgroundMusic,
                _ => SoundType.DefeatBackgroundMusic,
            });
        }

        private static void SetActive(GameObject target, bool isActive)
        {
            if (target != null)
                target.SetActive(isActive);
        }
    }
}
