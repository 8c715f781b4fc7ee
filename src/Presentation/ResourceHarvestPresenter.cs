using DG.Tweening;
using Domain;
using Model;
using View;
using Zenject;

namespace Presentation
{
    /// <summary>
    /// Shows up to three random non-null cards face down. One click reveals a card, and Continue
    /// passes it to the callback. Null is passed when no card could be shown. Calling Play again
    /// before completion replaces the pending callback.
    /// </summary>
    public sealed class LoreCardRewardPresenter : ILoreCardRewardPlayer, IInitializable, System.IDisposable
    {
        private const int CardCountToShow = 3;

        private readonly View.LoreCardRewardView _view;

        private System.Action<Domain.LoreCardDefinition> _completed;
        private System.Collections.Generic.List<Domain.LoreCardDefinition> _availableCards = new();
        private System.Collections.Generic.List<Domain.LoreCardDefinition> _shownCards = new();
        private Domain.LoreCardDefinition _selectedCard;
        private bool _isWaitingForContinue;

        public LoreCardRewardPresenter(View.LoreCardRewardView view)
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

        public void Play(System.Collections.Generic.IReadOnlyList<Domain.LoreCardDefinition> cards, System.Action<Domain.LoreCardDefinition> completed)
        {
            _completed = completed;
            _selectedCard = null;
            _isWaitingForContinue = false;

            BuildShownCards(cards);

            // Null input, or input with only null entries, completes at once instead of opening an
            // empty view.
            if (_shownCards.Count == 0)
            {
                Complete(null);
                return;
            }

            _view.ShowClosedCards(_shownCards);
        }

        private void OnCardClicked(int index)
        {
            // Once a card is picked, further card clicks are ignored until Continue, so the choice
            // cannot change.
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
            if (!_isWaitingForContinue)
            {
                return;
            }

            Complete(_selectedCard);
        }

        private void Complete(Domain.LoreCardDefinition selectedCard)
        {
            _view.Hide();

            // State is cleared before invoking, so a callback that calls Play again keeps its own
            // callback and card lists.
            var completed = _completed;
            _completed = null;

            _selectedCard = null;
            _isWaitingForContinue = false;
            _availableCards.Clear();
            _shownCards.Clear();

            completed?.Invoke(selectedCard);
        }

        private void BuildShownCards(System.Collections.Generic.IReadOnlyList<Domain.LoreCardDefinition> cards)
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

            // With fewer valid cards than three, all of them are shown; two valid cards means two
            // are shown.
            var countToShow = System.Math.Min(CardCountToShow, _availableCards.Count);

            for (var i = 0; i < countToShow; i++)
            {
                _shownCards.Add(_availableCards[i]);
            }
        }

        private void Shuffle(System.Collections.Generic.List<Domain.LoreCardDefinition> cards)
        {
            for (var i = 0; i < cards.Count; i++)
            {
                // Range(int, int) excludes the max, so the index stays in [i, Count) and every
                // order is equally likely.
                var randomIndex = UnityEngine.Random.Range(i, cards.Count);

                var temp = cards[i];
                cards[i] = cards[randomIndex];
                cards[randomIndex] = temp;
            }
        }
    }
}

namespace Presentation
{
    /// <summary>
    /// Keeps one cooldown model per registered node that has a config. Nodes without a model can
    /// never be harvested.
    /// </summary>
    public sealed class ResourceHarvestPresenter : IInitializable, ITickable, System.IDisposable
    {
        private const float ResourcePickUpVolume = 0.45f;

        private readonly Model.ResourceNodeRegistry _registry;
        private readonly Model.IReadOnlyGameTime _gameTime;
        private readonly Model.InventoryModel _inventory;
        private readonly Model.ISoundService _soundService;

        private readonly System.Collections.Generic.Dictionary<View.ResourceNodeView, Model.ResourceNodeModel> _models =
            new();

        public ResourceHarvestPresenter(
            Model.ResourceNodeRegistry registry,
            Model.IReadOnlyGameTime gameTime,
            Model.InventoryModel inventory,
            Model.ISoundService soundService)
        {
            _registry = registry;
            _gameTime = gameTime;
            _inventory = inventory;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _models.Clear();

            foreach (var node in _registry.Nodes)
            {
                if (node == null)
                {
                    continue;
                }

                if (node.Config == null)
                {
                    UnityEngine.Debug.LogWarning(
                        "Resource node has no config: " + node.name,
                        node);

                    continue;
                }

                _models[node] = new Model.ResourceNodeModel(node.Config.CooldownSeconds);
            }

            // Subscribes only after the models are built, then refreshes so the previews match the
            // current phase from the start.
            _gameTime.PhaseChanged += OnPhaseChanged;
            RefreshAllViews();
        }

        public void Tick()
        {
            foreach (var pair in _models)
            {
                var node = pair.Key;
                var model = pair.Value;

                // A view is refreshed only when Tick returns true, not every frame.
                var wasAvailable = model.Tick(UnityEngine.Time.deltaTime);

                if (wasAvailable)
                {
                    RefreshView(node, model);
                }
            }
        }

        public bool TryHarvest(View.ResourceNodeView node)
        {
            if (node == null)
            {
                return false;
            }

            if (!_models.TryGetValue(node, out var model))
            {
                return false;
            }

            if (!model.IsAvailable)
            {
                return false;
            }

            var config = node.Config;
            // The day phase decides which item is yielded. RefreshView uses the same check, so the
            // preview always matches what a harvest gives.
            var isNight = _gameTime.Phase == Model.DayPhase.Night;
            var item = config.GetItem(isNight);

            if (item == null)
            {
                UnityEngine.Debug.LogWarning(
                    $"Resource node has no item for phase: {_gameTime.Phase}",
                    node);

                return false;
            }

            var amount = RollAmount(config);

            // The cooldown starts only after the inventory accepts the items, so a full inventory
            // leaves the node available.
            if (!_inventory.TryAdd(item, amount))
            {
                UnityEngine.Debug.Log("Can't add collected resource to inventory");
                return false;
            }

            _soundService.Play(Model.SoundType.ItemPickUp, ResourcePickUpVolume, 1f);

            model.StartCooldown();
            RefreshView(node, model);

            return true;
        }

        public void Dispose()
        {
            _gameTime.PhaseChanged -= OnPhaseChanged;
        }

        private void OnPhaseChanged(Model.DayPhase phase)
        {
            RefreshAllViews();
        }

        private void RefreshAllViews()
        {
            foreach (var pair in _models)
            {
                RefreshView(pair.Key, pair.Value);
            }
        }

        private void RefreshView(View.ResourceNodeView node, Model.ResourceNodeModel model)
        {
            if (node == null)
            {
                return;
            }

            var isNight = _gameTime.Phase == Model.DayPhase.Night;
            var item = node.Config.GetItem(isNight);

            node.SetItemPreview(item);
            node.SetAvailable(model.IsAvailable);
        }

        private static int RollAmount(Domain.ResourceNodeConfig config)
        {
            var amount = config.BaseAmount;

            // Random.value lies in [0, 1]. With base 2, bonus 3 and chance 0.25, a roll gives 5
            // about one time in four and 2 otherwise.
            if (UnityEngine.Random.value <= config.BonusChance)
            {
                amount += config.BonusAmount;
            }

            // A roll never yields less than 1, even with a base of 0 or a negative bonus.
            return UnityEngine.Mathf.Max(1, amount);
        }
    }
}
