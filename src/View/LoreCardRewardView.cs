/*
 * A panel that hosts the lore-card reward choice: it shows a row of face-down cards, reveals the
 * one that was picked, then offers a continue button. Clicks on the child card views are forwarded
 * as CardClicked with the slot index. The continue button is forwarded as ContinueClicked. The
 * owner decides what to reveal and when to call Hide. The whole panel fades and scales in and out
 * with one DOTween sequence on unscaled time, and each show or hide kills the running sequence
 * first.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using Domain;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public sealed class LoreCardRewardView : MonoBehaviour
	{
		[Header("Root")]
		[SerializeField] private GameObject _root;

		[Header("Cards")]
		[SerializeField] private LoreCardRewardCardView[] _cardViews;

		[Header("Text")]
		[SerializeField] private TMP_Text _titleText;
		[SerializeField] private TMP_Text _descriptionText;

		[Header("Button")]
		[SerializeField] private Button _continueButton;

		[Header("Animation")]
		[SerializeField, Min(0f)] private float _fadeDuration = 0.25f;
		[SerializeField, Min(0f)] private float _scaleDuration = 0.25f;
		[SerializeField] private float _startScale = 0.92f;
		[SerializeField] private Ease _showEase = Ease.OutBack;
		[SerializeField] private Ease _hideEase = Ease.InBack;

		private CanvasGroup _canvasGroup;
		private RectTransform _rootRectTransform;
		private Vector3 _defaultScale = Vector3.one;

		private Sequence _sequence;

		public event Action<int> CardClicked;
		public event Action ContinueClicked;

		private void Awake()
		{
			InitializeAnimationComponents();

			// Null slots are skipped here and in OnDestroy, so gaps in the array are allowed, but
			// the array itself must be assigned.
			for (int index = 0; index < _cardViews.Length; index++)
			{
				if (_cardViews[index] != null)
				{
					_cardViews[index].Clicked += OnCardClicked;
				}
			}

			if (_continueButton != null)
			{
				_continueButton.onClick.AddListener(OnContinueClicked);
			}

			// The panel starts hidden, with no animation.
			HideInstant();
		}

		private void OnDestroy()
		{
			KillSequence();

			for (int index = 0; index < _cardViews.Length; index++)
			{
				if (_cardViews[index] != null)
				{
					_cardViews[index].Clicked -= OnCardClicked;
				}
			}

			if (_continueButton != null)
			{
				_continueButton.onClick.RemoveListener(OnContinueClicked);
			}
		}

		public void ShowClosedCards(IReadOnlyList<LoreCardDefinition> cards)
		{
			Show();

			if (_titleText != null)
			{
				_titleText.text = "Выбери карту";
			}

			if (_descriptionText != null)
			{
				_descriptionText.text = "Одна из этих историй останется рядом с сердцем.";
			}

			if (_continueButton != null)
			{
				// Continue stays hidden until a card is revealed.
				_continueButton.gameObject.SetActive(false);
			}

			for (int index = 0; index < _cardViews.Length; index++)
			{
				if (_cardViews[index] == null)
				{
					continue;
				}

				// Slots past the end of the card list, or all slots when cards is null, are faded
				// out. For example, 3 views and 2 cards hide the third view.
				if (cards != null && index < cards.Count)
				{
					_cardViews[index].RenderClosed(index, cards[index]);
				}
				else
				{
					_cardViews[index].Hide();
				}
			}
		}

		public void RevealSelectedCard(int selectedIndex, IReadOnlyList<LoreCardDefinition> cards)
		{
			// A negative or out-of-range index leaves selectedCard null, which blanks the title.
			// With a negative index, every card view is hidden.
			LoreCardDefinition selectedCard =
				cards != null && selectedIndex >= 0 && selectedIndex < cards.Count
					? cards[selectedIndex]
					: null;

			for (int index = 0; index < _cardViews.Length; index++)
			{
				if (_cardViews[index] == null)
				{
					continue;
				}

				if (index == selectedIndex)
				{
					_cardViews[index].Reveal();
				}
				else
				{
					_cardViews[index].Hide();
				}
			}

			if (_titleText != null)
			{
				_titleText.text = selectedCard != null ? selectedCard.Title : string.Empty;
			}

			if (_descriptionText != null)
			{
				_descriptionText.text = string.Empty;
			}

			if (_continueButton != null)
			{
				_continueButton.gameObject.SetActive(true);
			}
		}

		public void Show()
		{
			if (_root == null)
			{
				// Without a root there is nothing to animate, so Show and Hide both do nothing.
				return;
			}

			KillSequence();

			_root.SetActive(true);

			if (_canvasGroup != null)
			{
				// Input is blocked while the panel animates in and is only turned on in
				// OnComplete, so clicks cannot land mid-animation. While it is off, the child
				// cards are blocked too.
				_canvasGroup.alpha = 0f;
				_canvasGroup.interactable = false;
				_canvasGroup.blocksRaycasts = false;
			}

			if (_rootRectTransform != null)
			{
				// Starts at _startScale times the rest scale, e.g. 0.92, and grows back to full
				// size with _showEase.
				_rootRectTransform.localScale = _defaultScale * _startScale;
			}

			_sequence = DOTween.Sequence();
			_sequence.SetUpdate(true);

			if (_canvasGroup != null)
			{
				// Join runs the fade and the scale side by side; the sequence ends when the longer
				// of the two ends.
				_sequence.Join(_canvasGroup.DOFade(1f, _fadeDuration));
			}

			if (_rootRectTransform != null)
			{
				_sequence.Join(
					_rootRectTransform
						.DOScale(_defaultScale, _scaleDuration)
						.SetEase(_showEase)
				);
			}

			_sequence.OnComplete(() =>
			{
				if (_canvasGroup == null)
				{
					return;
				}

				_canvasGroup.alpha = 1f;
				_canvasGroup.interactable = true;
				_canvasGroup.blocksRaycasts = true;
			});
		}

		public void Hide()
		{
			if (_root == null)
			{
				return;
			}

			KillSequence();

			if (_canvasGroup != null)
			{
				_canvasGroup.interactable = false;
				_canvasGroup.blocksRaycasts = false;
			}

			_sequence = DOTween.Sequence();
			_sequence.SetUpdate(true);

			if (_canvasGroup != null)
			{
				_sequence.Join(_canvasGroup.DOFade(0f, _fadeDuration));
			}

			if (_rootRectTransform != null)
			{
				_sequence.Join(
					_rootRectTransform
						.DOScale(_defaultScale * _startScale, _scaleDuration)
						.SetEase(_hideEase)
				);
			}

			// HideInstant deactivates the root once the fade-out ends. A Show before then kills
			// the sequence, so the root stays active.
			_sequence.OnComplete(HideInstant);
		}

		private void HideInstant()
		{
			KillSequence();

			if (_canvasGroup != null)
			{
				_canvasGroup.alpha = 0f;
				_canvasGroup.interactable = false;
				_canvasGroup.blocksRaycasts = false;
			}

			if (_rootRectTransform != null)
			{
				_rootRectTransform.localScale = _defaultScale;
			}

			if (_root != null)
			{
				_root.SetActive(false);
			}
		}

		private void InitializeAnimationComponents()
		{
			if (_root == null)
			{
				return;
			}

			_canvasGroup = _root.GetComponent<CanvasGroup>();

			if (_canvasGroup == null)
			{
				_canvasGroup = _root.AddComponent<CanvasGroup>();
			}

			_rootRectTransform = _root.GetComponent<RectTransform>();

			if (_rootRectTransform != null)
			{
				// The scale the root has in the scene becomes the rest scale that every animation
				// returns to.
				_defaultScale = _rootRectTransform.localScale;
			}
		}

		private void KillSequence()
		{
			if (_sequence == null)
			{
				return;
			}

			// Only live sequences are killed; the field is cleared in both cases, so a later call
			// does nothing.
			if (_sequence.IsActive())
			{
				_sequence.Kill();
			}

			_sequence = null;
		}

		private void OnCardClicked(int index)
		{
			CardClicked?.Invoke(index);
		}

		private void OnContinueClicked()
		{
			ContinueClicked?.Invoke();
		}
	}
}
