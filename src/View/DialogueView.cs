/*
 * Drives a dialogue window: fading and scaling its root in and out, and showing two side
 * portraits, the speaker's name and the line text. Show, Hide and HideInstant share the
 * _isWindowVisible flag and _rootSequence, so each kills the running window tween before starting
 * its own. Render calls Show and then redraws portraits and text for each line. Each portrait
 * keeps its own sequence field, passed by ref, so a new line can cut off the previous portrait
 * animation. Awake caches the root components and portrait scales, subscribes to the button and
 * hides the window at once.
 */
using System;
using DG.Tweening;
using Domain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
    public sealed class DialogueView : MonoBehaviour
    {
        [Header("Root")]
        [SerializeField] private GameObject _root;

        [Header("Root Animation")]
        [SerializeField] private CanvasGroup _rootCanvasGroup;
        [SerializeField] private RectTransform _rootRectTransform;

        /// <summary>
        /// Minimum values keep tween durations above zero.
        /// </summary>
        [SerializeField, Min(0.01f)] private float _windowShowDuration = 0.18f;
        [SerializeField, Min(0.01f)] private float _windowHideDuration = 0.15f;

        [SerializeField] private Ease _windowShowEase = Ease.OutCubic;
        [SerializeField] private Ease _windowHideEase = Ease.InCubic;

        [SerializeField] private bool _animateWindowScale = true;

        /// <summary>
        /// Scale the window starts from when shown and shrinks back to when hidden, used only while
        /// _animateWindowScale is on.
        /// </summary>
        [SerializeField] private Vector3 _hiddenWindowScale = new Vector3(0.96f, 0.96f, 0.96f);
        [SerializeField] private Vector3 _visibleWindowScale = Vector3.one;

        [Header("Portraits")]
        [SerializeField] private Image _leftPortraitImage;
        [SerializeField] private Image _rightPortraitImage;

        [Header("Portrait Focus")]
        [SerializeField] private Color _activePortraitColor = Color.white;
        /// <summary>
        /// Tint for the side that is not speaking; the 0.55 alpha also fades that portrait.
        /// </summary>
        [SerializeField] private Color _inactivePortraitColor = new Color(0.35f, 0.35f, 0.35f, 0.55f);

        [SerializeField, Min(0.1f)] private float _activePortraitScale = 1f;
        /// <summary>
        /// Multipliers on each portrait's scale captured in Awake, so for example 0.94 leaves a
        /// non-speaker at 94% of its scene scale.
        /// </summary>
        [SerializeField, Min(0.1f)] private float _inactivePortraitScale = 0.94f;

        [Header("Portrait Animation")]
        [SerializeField, Min(0.01f)] private float _portraitChangeDuration = 0.18f;
        [SerializeField, Min(0.01f)] private float _portraitFocusDuration = 0.15f;

        [SerializeField] private Ease _portraitShowEase = Ease.OutCubic;
        [SerializeField] private Ease _portraitHideEase = Ease.InCubic;
        [SerializeField] private Ease _portraitScaleEase = Ease.OutBack;

        [Header("Text")]
        [SerializeField] private TMP_Text _speakerNameText;
        [SerializeField] private TMP_Text _bodyText;

        [Header("Button")]
        [SerializeField] private Button _continueButton;

        [Header("Update")]
        [SerializeField] private bool _useUnscaledTime = true;

        /// <summary>
        /// Portrait scales read in Awake; every focus scale is computed from these, so runtime
        /// scaling never compounds.
        /// </summary>
        private Vector3 _leftInitialScale;
        private Vector3 _rightInitialScale;

        private Sequence _rootSequence;
        private Sequence _leftPortraitSequence;
        private Sequence _rightPortraitSequence;

        /// <summary>
        /// Guards Show and Hide against replaying their animation when the window is already in the
        /// requested state.
        /// </summary>
        private bool _isWindowVisible;
        
        public event Action ContinueClicked;

        private void Awake()
        {
            CacheRootAnimationComponents();

            if (_leftPortraitImage != null)
            {
                _leftInitialScale = _leftPortraitImage.transform.localScale;
            }

            if (_rightPortraitImage != null)
            {
                _rightInitialScale = _rightPortraitImage.transform.localScale;
            }

            if (_continueButton != null)
            {
                _continueButton.onClick.AddListener(OnContinueClicked);
            }

            // Puts the window into its hidden state before any caller asks to show it.
            HideInstant();
        }

        private void OnDestroy()
        {
            if (_continueButton != null)
            {
                _continueButton.onClick.RemoveListener(OnContinueClicked);
            }

            // Kill(false) stops without completing, so pending OnComplete callbacks do not fire
            // after destruction.
            _rootSequence?.Kill(false);
            _leftPortraitSequence?.Kill(false);
            _rightPortraitSequence?.Kill(false);
        }

        public void Show()
        {
            if (_root == null)
            {
                return;
            }

            // Makes sure a CanvasGroup exists, adding one if needed, because later steps fade
            // through it.
            CacheRootAnimationComponents();

            // Render calls Show for every line, so this early return keeps later lines from
            // restarting the fade-in.
            if (_isWindowVisible)
            {
                return;
            }

            _isWindowVisible = true;

            // A running hide is cut off before it completes, so its deactivation callback never
            // runs and cannot switch off the window we are showing.
            _rootSequence?.Kill(false);

            _root.SetActive(true);

            // Input stays blocked during the fade-in and is enabled only in OnComplete, so the
            // continue button cannot be clicked half-visible.
            if (_rootCanvasGroup != null)
            {
                _rootCanvasGroup.alpha = 0f;
                _rootCanvasGroup.interactable = false;
                _rootCanvasGroup.blocksRaycasts = false;
            }

            if (_animateWindowScale && _rootRectTransform != null)
            {
                _rootRectTransform.localScale = _hiddenWindowScale;
            }

            _rootSequence = DOTween.Sequence();

            if (_rootCanvasGroup != null)
            {
                // Join places the fade and the scale at the same start time, so both run in
                // parallel over _windowShowDuration.
                _rootSequence.Join(_rootCanvasGroup
                    .DOFade(1f, _windowShowDuration)
                    .SetEase(_windowShowEase));
            }

            if (_animateWindowScale && _rootRectTransform != null)
            {
                _rootSequence.Join(_rootRectTransform
                    .DOScale(_visibleWindowScale, _windowShowDuration)
                    .SetEase(_windowShowEase));
            }

            _rootSequence
                .SetUpdate(_useUnscaledTime)
                .OnComplete(() =>
                {
                    if (_rootCanvasGroup != null)
                    {
                        _rootCanvasGroup.interactable = true;
                        _rootCanvasGroup.blocksRaycasts = true;
                    }
                });
        }

        public void Hide()
        {
            if (_root == null)
            {
                return;
            }

            CacheRootAnimationComponents();

            // Already hidden: reapply the hidden state directly instead of animating, which also
            // resets alpha and scale.
            if (!_isWindowVisible)
            {
                HideInstant();
                return;
            }

            _isWindowVisible = false;

            _rootSequence?.Kill(false);

            // Input is blocked right away, before the fade-out begins.
            if (_rootCanvasGroup != null)
            {
                _rootCanvasGroup.interactable = false;
                _rootCanvasGroup.blocksRaycasts = false;
            }

            _rootSequence = DOTween.Sequence();

            if (_rootCanvasGroup != null)
            {
                _rootSequence.Join(_rootCanvasGroup
                    .DOFade(0f, _windowHideDuration)
                    .SetEase(_windowHideEase));
            }

            if (_animateWindowScale && _rootRectTransform != null)
            {
                _rootSequence.Join(_rootRectTransform
                    .DOScale(_hiddenWindowScale, _windowHideDuration)
                    .SetEase(_windowHideEase));
            }

            _rootSequence
                .SetUpdate(_useUnscaledTime)
                .OnComplete(() =>
                {
                    // The root is deactivated only after the fade-out finishes; if Show kills this
                    // sequence first, the root stays active.
                    if (_root != null)
                    {
                        _root.SetActive(false);
                    }
                });
        }

        public void HideInstant()
        {
            // Killed before the null check so a running tween stops even when there is no root.
            _rootSequence?.Kill(false);

            _isWindowVisible = false;

            if (_root == null)
            {
                return;
            }

            CacheRootAnimationComponents();

            if (_rootCanvasGroup != null)
            {
                _rootCanvasGroup.alpha = 0f;
                _rootCanvasGroup.interactable = false;
                _rootCanvasGroup.blocksRaycasts = false;
            }

            if (_animateWindowScale && _rootRectTransform != null)
            {
                _rootRectTransform.localScale = _hiddenWindowScale;
            }

            _root.SetActive(false);
        }

        public void Render(DialogueSequenceDefinition sequence, DialogueLine line)
        {
            // A null sequence or line changes nothing, not even window visibility.
            if (sequence == null || line == null)
            {
                return;
            }

            Show();

            RenderPortraits(sequence, line);
            RenderText(sequence, line);
        }

        private void RenderPortraits(DialogueSequenceDefinition sequence, DialogueLine line)
        {
            Sprite leftSprite = GetCharacterPortrait(sequence.LeftCharacter);
            Sprite rightSprite = GetCharacterPortrait(sequence.RightCharacter);

            // An override replaces only the speaker's portrait: Left goes to the left image, and
            // any other side value goes to the right.
            if (line.HasPortraitOverride)
            {
                if (line.SpeakerSide == DialoguePortraitSide.Left)
                {
                    leftSprite = line.PortraitOverride;
                }
                else
                {
                    rightSprite = line.PortraitOverride;
                }
            }

            bool isLeftVisible = leftSprite != null;
            bool isRightVisible = rightSprite != null;

            // Only the speaker's side gets the active colour and scale; the other side is dimmed.
            bool isLeftActive = line.SpeakerSide == DialoguePortraitSide.Left;
            bool isRightActive = line.SpeakerSide == DialoguePortraitSide.Right;

            RenderPortrait(
                _leftPortraitImage,
                leftSprite,
                isLeftVisible,
                isLeftActive,
                _leftInitialScale,
                ref _leftPortraitSequence
            );

            RenderPortrait(
                _rightPortraitImage,
                rightSprite,
                isRightVisible,
                isRightActive,
                _rightInitialScale,
                ref _rightPortraitSequence
            );
        }

        private void RenderText(DialogueSequenceDefinition sequence, DialogueLine line)
        {
            // Any side other than Left reads the name from the right character; a missing
            // character clears the name.
            DialogueCharacterDefinition speaker = line.SpeakerSide == DialoguePortraitSide.Left
                ? sequence.LeftCharacter
                : sequence.RightCharacter;

            if (_speakerNameText != null)
            {
                _speakerNameText.text = speaker != null
                    ? speaker.DisplayName
                    : string.Empty;
            }

            if (_bodyText != null)
            {
                _bodyText.text = line.Text;
            }
        }

        private void RenderPortrait(
            Image image,
            Sprite sprite,
            bool isVisible,
            bool isActive,
            Vector3 initialScale,
            ref Sequence sequence)
        {
            if (image == null)
            {
                return;
            }

            // Stops this portrait's previous animation without completing it, so its final
            // callbacks are skipped.
            sequence?.Kill(false);

            Color targetColor = isActive
                ? _activePortraitColor
                : _inactivePortraitColor;

            float targetScaleMultiplier = isActive
                ? _activePortraitScale
                : _inactivePortraitScale;

            Vector3 targetScale = initialScale * targetScaleMultiplier;

            // No sprite: fade alpha to zero and settle the scale, then clear and disable the image
            // once the fade ends. The scale uses the focus duration and the fade uses the change
            // duration.
            if (!isVisible || sprite == null)
            {
                sequence = DOTween.Sequence();

                sequence.Join(image
                    .DOFade(0f, _portraitChangeDuration)
                    .SetEase(_portraitHideEase));

                sequence.Join(image.transform
                    .DOScale(targetScale, _portraitFocusDuration)
                    .SetEase(_portraitScaleEase));

                sequence
                    .SetUpdate(_useUnscaledTime)
                    .OnComplete(() =>
                    {
                        image.sprite = null;
                        image.enabled = false;
                    });

                return;
            }

            // Same sprite as before: only refocus. DOColor tweens the full colour including alpha,
            // so a dimmed portrait returns to the active tint.
            if (image.sprite == sprite)
            {
                image.enabled = true;

                sequence = DOTween.Sequence();

                sequence.Join(image
                    .DOColor(targetColor, _portraitFocusDuration)
                    .SetEase(_portraitShowEase));

                sequence.Join(image.transform
                        .DOScale(targetScale, _portraitFocusDuration)
                        .SetEase(_portraitScaleEase));
                
                sequence.SetUpdate(_useUnscaledTime);
                
                return;
            }

            // New sprite: fade the old one out in sequence, swap in the callback, then fade and
            // grow the new one.
            sequence = DOTween.Sequence();

            // The fade-out is appended only when a sprite is already showing, so a first
            // appearance starts at once.
            if (image.enabled && image.sprite != null)
            {
                sequence.Append(image
                    .DOFade(0f, _portraitChangeDuration)
                    .SetEase(_portraitHideEase));
            }

            // Runs after the fade-out; it starts the new sprite fully transparent at the inactive
            // scale. With scale (1,1,1) and inactive 0.94, an active speaker grows from 0.94 to 1.
            sequence.AppendCallback(() =>
            {
                image.sprite = sprite;
                image.enabled = true;

                Color hiddenColor = targetColor;
                hiddenColor.a = 0f;

                image.color = hiddenColor;
                image.transform.localScale = initialScale * _inactivePortraitScale;
            });

            // Join lines these tweens up with the callback just appended, so they start only after
            // the swap.
            sequence.Join(image
                .DOColor(targetColor, _portraitChangeDuration)
                .SetEase(_portraitShowEase));

            sequence.Join(image.transform
                .DOScale(targetScale, _portraitChangeDuration)
                .SetEase(_portraitScaleEase));

            sequence.SetUpdate(_useUnscaledTime);
        }

        /// <summary>
        /// Fills in missing root references, adding a CanvasGroup when the root has none; the
        /// RectTransform stays null if the root's transform is not one.
        /// </summary>
        private void CacheRootAnimationComponents()
        {
            if (_root == null)
            {
                return;
            }

            if (_rootCanvasGroup == null)
            {
                _rootCanvasGroup = _root.GetComponent<CanvasGroup>();
            }

            if (_rootCanvasGroup == null)
            {
                _rootCanvasGroup = _root.AddComponent<CanvasGroup>();
            }

            if (_rootRectTransform == null)
            {
                _rootRectTransform = _root.transform as RectTransform;
            }
        }

        private Sprite GetCharacterPortrait(DialogueCharacterDefinition character)
        {
            if (character == null)
            {
                return null;
            }

            return character.Portrait;
        }

        private void OnContinueClicked()
        {
            // Reports button clicks to subscribers, which are never called directly from the
            // button.
            ContinueClicked?.Invoke();
        }
    }
}
