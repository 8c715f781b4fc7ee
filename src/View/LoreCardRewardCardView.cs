/*
 * One card in a lore-card reward choice, with a face-down back, a face-up front, and fade and
 * scale animations. The owner calls RenderClosed to show a clickable back, Reveal to flip it to
 * the card's title and text with clicks turned off, and Hide to fade it out. Clicks raise Clicked
 * with the index given in RenderClosed. Two tweens are tracked, one for the fade and one for the
 * scale, and each is killed before a new one starts so they never fight over the same property.
 * All tweens run on unscaled time, so the card still animates while the game is paused.
 */
using System;
using DG.Tweening;
using Domain;
using Model;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Zenject;

namespace View
{
	public sealed class LoreCardRewardCardView :
		MonoBehaviour,
		IPointerEnterHandler,
		IPointerExitHandler
	{
		[Inject] private ISoundService _soundService;

		[Header("Root")]
		[SerializeField] private GameObject _root;

		[Header("Button")]
		[SerializeField] private Button _button;

		[Header("States")]
		[SerializeField] private GameObject _backRoot;
		[SerializeField] private GameObject _frontRoot;

		[Header("Animation")]
		[SerializeField, Min(0f)] private float _fadeDuration = 0.18f;
		[SerializeField, Min(0f)] private float _hoverDuration = 0.12f;
		[SerializeField] private float _hoverScale = 1.06f;
		[SerializeField] private Ease _showEase = Ease.OutQuad;
		[SerializeField] private Ease _hideEase = Ease.InQuad;
		[SerializeField] private Ease _hoverEase = Ease.OutBack;
		
		[Header("Sound")]
		[SerializeField] private float _hoverVolume = 0.7f;
		[SerializeField] private float _clickVolume = 0.8f;

		[Header("Front Text")]
		[SerializeField] private TMP_Text _titleText;
		[SerializeField] private TMP_Text _descriptionText;

		/// <summary>
		/// Slot index set by RenderClosed and passed back through Clicked.
		/// </summary>
		private int _index;
		private LoreCardDefinition _card;

		private CanvasGroup _canvasGroup;
		private RectTransform _rectTransform;
		/// <summary>
		/// Rest scale captured in Awake; the show and hover scales are multiples of it.
		/// </summary>
		private Vector3 _initialScale;

		private Tween _visibilityTween;
		private Tween _hoverTween;

		/// <summary>
		/// True from the start of a show until a hide begins; pointer events are ignored while it
		/// is false.
		/// </summary>
		private bool _isVisible;
		private bool _isInteractable;

		public event Action<int> Clicked;

		private void Awake()
		{
			InitializeAnimationComponents();

			if (_button != null)
			{
				_button.onClick.AddListener(OnClicked);
			}

			// The card starts invisible and stays that way until the owner renders it.
			HideInstant();
		}

		private void OnDestroy()
		{
			KillTweens();

			if (_button != null)
			{
				_button.onClick.RemoveListener(OnClicked);
			}
		}

		public void RenderClosed(int index, LoreCardDefinition card)
		{
			_index = index;
			_card = card;

			// Interactable must be set before ShowAnimated, because the show copies it onto the
			// canvas group's raycast and interaction flags.
			SetInteractable(true);
			ShowAnimated();

			if (_backRoot != null)
			{
				_backRoot.SetActive(true);
			}

			if (_frontRoot != null)
			{
				_frontRoot.SetActive(false);
			}

			if (_titleText != null)
			{
				_titleText.text = string.Empty;
			}

			if (_descriptionText != null)
			{
				_descriptionText.text = string.Empty;
			}
		}

		public void Reveal()
		{
			// Clicks are turned off first, so the revealed card fades in without catching input.
			// ResetHoverScale runs after the show and drops its scale-in, so the front appears at
			// full size at once.
			SetInteractable(false);
			ShowAnimated();
			ResetHoverScale();

			if (_backRoot != null)
			{
				_backRoot.SetActive(false);
			}

			if (_frontRoot != null)
			{
				_frontRoot.SetActive(true);
			}

			if (_titleText != null)
			{
				_titleText.text = _card != null ? _card.Title : string.Empty;
			}

			if (_descriptionText != null)
			{
				_descriptionText.text = _card != null ? _card.Text : string.Empty;
			}
		}

		public void Hide()
		{
			SetInteractable(false);
			HideAnimated();
		}

		public void OnPointerEnter(PointerEventData eventData)
		{
			if (!_isVisible || !_isInteractable)
			{
				return;
			}
			_soundService?.Play(SoundType.HoverCard, _hoverVolume, 1f);
			// Grows to _hoverScale times the rest scale, e.g. 1.06.
			PlayHoverScale(_initialScale * _hoverScale);
		}

		public void OnPointerExit(PointerEventData eventData)
		{
			// Exit only checks visibility, not interactability, so a card hovered just before
			// Reveal still shrinks back when the pointer leaves.
			if (!_isVisible)
			{
				return;
			}

			PlayHoverScale(_initialScale);
		}

		private void OnClicked()
		{
			// Ignores clicks after Reveal or Hide, even if the button event still arrives.
			if (!_isInteractable)
			{
				return;
			}
			_soundService?.Play(SoundType.ClickCard, _clickVolume, 1f);
			Clicked?.Invoke(_index);
		}

		private void ShowAnimated()
		{
			// With no separate root, the card's own GameObject is shown and hidden.
			if (_root == null)
			{
				gameObject.SetActive(true);
			}
			else
			{
				_root.SetActive(true);
			}

			_isVisible = true;

			KillVisibilityTween();
			KillHoverTween();

			if (_canvasGroup != null)
			{
				_canvasGroup.alpha = 0f;
				// The flags follow the current interactable state, so a card shown by Reveal does
				// not block raycasts.
				_canvasGroup.blocksRaycasts = _isInteractable;
				_canvasGroup.interactable = _isInteractable;

				_visibilityTween = _canvasGroup
					.DOFade(1f, _fadeDuration)
					.SetEase(_showEase)
					.SetUpdate(true);
			}

			if (_rectTransform != null)
			{
				// Starts at 96% of the rest scale and grows back over the fade duration.
				_rectTransform.localScale = _initialScale * 0.96f;

				// Tracked as the hover tween, so a hover during the show takes over the scale.
				_hoverTween = _rectTransform
					.DOScale(_initialScale, _fadeDuration)
					.SetEase(_showEase)
					.SetUpdate(true);
			}
		}

		private void HideAnimated()
		{
			_isVisible = false;

			KillVisibilityTween();
			KillHoverTween();

			if (_canvasGroup != null)
			{
				// Input is cut at once, before the fade-out runs, so a fading card cannot be
				// clicked.
				_canvasGroup.blocksRaycasts = false;
				_canvasGroup.interactable = false;

				// HideInstant deactivates the object when the fade ends. A show that starts
				// earlier kills this tween, so that step is skipped and the card stays active.
				_visibilityTween = _canvasGroup
					.DOFade(0f, _fadeDuration)
					.SetEase(_hideEase)
					.SetUpdate(true)
					.OnComplete(HideInstant);

				return;
			}

			HideInstant();
		}

		private void HideInstant()
		{
			// Resets alpha, scale and input so the next show starts from a known state.
			_isVisible = false;

			KillVisibilityTween();
			KillHoverTween();

			if (_canvasGroup != null)
			{
				_canvasGroup.alpha = 0f;
				_canvasGroup.blocksRaycasts = false;
				_canvasGroup.interactable = false;
			}

			if (_rectTransform != null)
			{
				_rectTransform.localScale = _initialScale;
			}

			if (_root != null)
			{
				_root.SetActive(false);
			}
			else
			{
				gameObject.SetActive(false);
			}
		}

		private void SetInteractable(bool isInteractable)
		{
			_isInteractable = isInteractable;

			if (_button != null)
			{
				_button.interactable = isInteractable;
			}

			// Keeps the canvas group in step, so raycasts pass through the card when it is not
			// interactable.
			if (_canvasGroup != null)
			{
				_canvasGroup.interactable = isInteractable;
				_canvasGroup.blocksRaycasts = isInteractable;
			}
		}

		private void PlayHoverScale(Vector3 targetScale)
		{
			if (_rectTransform == null)
			{
				return;
			}

			KillHoverTween();

			_hoverTween = _rectTransform
				.DOScale(targetScale, _hoverDuration)
				.SetEase(_hoverEase)
				.SetUpdate(true);
		}

		private void ResetHoverScale()
		{
			KillHoverTween();

			if (_rectTransform != null)
			{
				_rectTransform.localScale = _initialScale;
			}
		}

		private void InitializeAnimationComponents()
		{
			// With no root set, the component's own object is animated. A CanvasGroup is added
			// when missing, so fades always have a target.
			GameObject rootObject = _root != null ? _root : gameObject;

			_canvasGroup = rootObject.GetComponent<CanvasGroup>();

			if (_canvasGroup == null)
			{
				_canvasGroup = rootObject.AddComponent<CanvasGroup>();
			}

			_rectTransform = rootObject.GetComponent<RectTransform>();

			if (_rectTransform != null)
			{
				_initialScale = _rectTransform.localScale;
			}
			else
			{
				// A root without a RectTransform still gets a rest scale, but no scale tweens run
				// because _rectTransform stays null.
				_initialScale = rootObject.transform.localScale;
			}
		}

		private void KillTweens()
		{
			KillVisibilityTween();
			KillHoverTween();
		}

		private void KillVisibilityTween()
		{
			if (_visibilityTween == null)
			{
				return;
			}

			// IsActive is false for tweens that already finished or were killed, so Kill is only
			// called on live ones; the field is cleared either way.
			if (_visibilityTween.IsActive())
			{
				_visibilityTween.Kill();
			}

			_visibilityTween = null;
		}

		private void KillHoverTween()
		{
			if (_hoverTween == null)
			{
				return;
			}

			if (_hoverTween.IsActive())
			{
				_hoverTween.Kill();
			}

			_hoverTween = null;
		}
	}
}
