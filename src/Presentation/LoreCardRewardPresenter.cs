/*
 * Offers a lore card reward. Play drops null entries from the given list, shuffles the rest and
 * shows up to three cards face down. The first valid click reveals that card and blocks further
 * picks. The continue click then hides the view, clears all state and passes the chosen card to
 * the callback. When no usable card is left, the callback runs at once with null, still inside
 * Play. Initialize subscribes to the view's clicks and hides the view, and Dispose unsubscribes.
 */
using System;
using System.Collections.Generic;
using Domain;
using View;
using Zenject;

namespace Presentation
{
    public sealed class LoreCardRewardPresenter : ILoreCardRewardPlayer, IInitializable, IDisposable
    {
        private const int CardCountToShow = 3;

        private readonly LoreCardRewardView _view;

        private Action<LoreCardDefinition> _completed;
        private List<LoreCardDefinition> _availableCards = new();
        private List<LoreCardDefinition> _shownCards = new();
        private LoreCardDefinition _selectedCard;
        private bool _isWaitingForContinue;

        public LoreCardRewardPresenter(LoreCardRewardView view)
        {
            _view = view;
        }

        public void Initialize()
        {
            _view.CardClicked += OnCardClicked;
            _view.ContinueClicked += OnContinueClicked;

            _view.Hide();
        }

        public void Dispose()
        {
            _view.CardClicked -= OnCardClicked;
            _view.ContinueClicked -= OnContinueClicked;
        }

        public void Play(IReadOnlyList<LoreCardDefinition> cards, Action<LoreCardDefinition> completed)
        {
            _completed = completed;
            _selectedCard = null;
            _isWaitingForContinue = false;

            BuildShownCards(cards);

            // This covers a null list, an empty list and a list that holds only nulls.
            if (_shownCards.Count == 0)
            {
                Complete(null);
                return;
            }

            _view.ShowClosedCards(_shownCards);
        }

        private void OnCardClicked(int index)
        {
            // Once a card is revealed, further card clicks are ignored until continue is pressed.
            if (_isWaitingForContinue)
            {
                return;
            }

            if (index < 0 || index >= _shownCards.Count)
            {
                return;
            }

            _selectedCard = _shownCards[index];
            _isWaitingForContinue = true;

            _view.RevealSelectedCard(index, _shownCards);
        }

        private void OnContinueClicked()
        {
            // Continue does nothing before a card is picked, so the reward cannot end without a
            // choice.
            if (!_isWaitingForContinue)
            {
                return;
            }

            Complete(_selectedCard);
        }

        private void Complete(LoreCardDefinition selectedCard)
        {
            _view.Hide();

            // The callback is taken and cleared, and all state is reset, before it is invoked. So
            // it runs at most once per Play, and a callback that starts a new Play keeps that new
            // state intact.
            var completed = _completed;
            _completed = null;

            _selectedCard = null;
            _isWaitingForContinue = false;
            _availableCards.Clear();
            _shownCards.Clear();

            completed?.Invoke(selectedCard);
        }

        private void BuildShownCards(IReadOnlyList<LoreCardDefinition> cards)
        {
            _availableCards.Clear();
            _shownCards.Clear();

            if (cards == null)
            {
                return;
            }

            for (var i = 0; i < cards.Count; i++)
            {
                if (cards[i] != null)
                {
                    _availableCards.Add(cards[i]);
                }
            }

            Shuffle(_availableCards);

            // For example, five valid cards show three, and two valid cards show two.
            var countToShow = Math.Min(CardCountToShow, _availableCards.Count);

            for (var i = 0; i < countToShow; i++)
            {
                _shownCards.Add(_availableCards[i]);
            }
        }

        private void Shuffle(List<LoreCardDefinition> cards)
        {
            // Each position i swaps with a random index from i to the end. Unity's integer
            // Random.Range excludes its upper bound, so the index stays in i..Count-1 and every
            // order is equally likely. Taking the first three therefore picks a random subset.
            for (var i = 0; i < cards.Count; i++)
            {
                var randomIndex = UnityEngine.Random.Range(i, cards.Count);

                var temp = cards[i];
                cards[i] = cards[randomIndex];
                cards[randomIndex] = temp;
            }
        }
    }
}
