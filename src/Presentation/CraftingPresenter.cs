/*
 * Drives the crafting panel. It filters the injected recipes by category, keeps one recipe
 * selected, and re-renders ingredient counts and craftability when the inventory changes or a
 * craft succeeds. View and inventory events are attached in Initialize and detached in Dispose.
 * Crafting itself is delegated to CraftingService; this presenter decides what to show and plays
 * the sound and weapon mini-talk feedback.
 */
using System.Collections.Generic;
using Domain;
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class CraftingPresenter : IInitializable, System.IDisposable
    {
        private const float ItemCraftVolume = 1.1f;

        private readonly CraftRecipeDefinition[] _recipes;
        private readonly InventoryModel _inventory;
        private readonly CraftingService _craftingService;
        private readonly CraftingPanelView _view;
        private readonly MiniTalkService _miniTalk;
        private readonly ISoundService _soundService;
        private CraftRecipeDefinition _selectedRecipe;
        /// <summary>
        /// Reused across category switches; it holds the recipes currently listed and drives the
        /// per-recipe can-craft icons.
        /// </summary>
        private readonly List<CraftRecipeDefinition> _filteredRecipes = new();
        private CraftRecipeCategory _selectedCategory = CraftRecipeCategory.Weapon;

        public CraftingPresenter(
            CraftRecipeDefinition[] recipes,
            InventoryModel inventory,
            CraftingService craftingService,
            CraftingPanelView view,
            MiniTalkService miniTalk,
            ISoundService soundService)
        {
            _recipes = recipes;
            _inventory = inventory;
            _craftingService = craftingService;
            _view = view;
            _miniTalk = miniTalk;
            _soundService = soundService;
        }

        public void Initialize()
        {
            _inventory.SlotChanged += OnInventorySlotChanged;
            _view.RecipeSelected += OnRecipeSelected;
            _view.CraftRequested += OnCraftRequested;
            _view.CategorySelected += OnCategorySelected;
            _view.SetSelectedCategory(_selectedCategory);
            // Renders the default Weapon category, so the panel has a list and a selection before
            // any player input.
            RenderRecipeCategory(_selectedCategory);
        }

        public void Dispose()
        {
            _inventory.SlotChanged -= OnInventorySlotChanged;
            _view.RecipeSelected -= OnRecipeSelected;
            _view.CraftRequested -= OnCraftRequested;
            _view.CategorySelected -= OnCategorySelected;
        }

        private void OnCategorySelected(CraftRecipeCategory category)
        {
            RenderRecipeCategory(category);
        }

        private void RenderRecipeCategory(CraftRecipeCategory category)
        {
            _selectedCategory = category;
            // Cleared first so a recipe from the previous category never stays selected when the
            // new category is empty.
            _selectedRecipe = null;

            _filteredRecipes.Clear();

            // Null recipe entries are skipped along with recipes from other categories.
            for (var i = 0; i < _recipes.Length; i++)
            {
                var recipe = _recipes[i];

                if (recipe == null)
                {
                    continue;
                }

                if (recipe.Category != category)
                {
                    continue;
                }

                _filteredRecipes.Add(recipe);
            }

            _view.RenderRecipeList(_filteredRecipes);
            RenderRecipeCanCraftImages();

            // The first listed recipe is selected automatically; an empty category falls through
            // to RenderEmpty.
            if (_filteredRecipes.Count > 0)
            {
                SelectRecipe(_filteredRecipes[0]);
                return;
            }

            _view.RenderEmpty();
        }

        private void OnRecipeSelected(CraftRecipeDefinition recipe)
        {
            SelectRecipe(recipe);
        }

        private void SelectRecipe(CraftRecipeDefinition recipe)
        {
            _selectedRecipe = recipe;
            RenderSelectedRecipe();
        }

        private void OnCraftRequested()
        {
            if (_selectedRecipe == null)
            {
                return;
            }

            // A refused craft ends here with no sound and no re-render.
            if (!_craftingService.TryCraft(_selectedRecipe))
            {
                return;
            }

            _soundService.Play(SoundType.ItemCraft, ItemCraftVolume, 1f);

            // Only weapon outputs trigger the mini-talk, and a null OutputItem is tolerated.
            if (_selectedRecipe.OutputItem != null && _selectedRecipe.OutputItem.IsWeapon)
            {
                _miniTalk.Show(MiniTalkMessageType.WeaponCrafted);
            }

            // Re-rendered because ingredient amounts changed; if crafting also raises SlotChanged,
            // rendering happens twice.
            RenderSelectedRecipe();
            RenderRecipeCanCraftImages();
        }

        /// <summary>
        /// The slot index is ignored; any change refreshes both the detail pane and the list icons,
        /// because any item amount can affect any recipe.
        /// </summary>
        private void OnInventorySlotChanged(int index)
        {
            RenderSelectedRecipe();
            RenderRecipeCanCraftImages();
        }

        private void RenderSelectedRecipe()
        {
            if (_selectedRecipe == null)
            {
                _view.RenderEmpty();
                return;
            }

            // One entry per ingredient pairs the required Amount with the amount held; e.g.
            // needing 3 wood while holding 1 gives (3, 1).
            var ingredients = new CraftIngredientViewData[_selectedRecipe.Ingredients.Count];

            for (var i = 0; i < _selectedRecipe.Ingredients.Count; i++)
            {
                var ingredient = _selectedRecipe.Ingredients[i];
                var currentAmount = _inventory.GetAmount(ingredient.Item);

                ingredients[i] = new CraftIngredientViewData(
                    ingredient.Item.Icon,
                    ingredient.Item.Title,
                    ingredient.Amount,
                    currentAmount);
            }

            // Craftability is taken from CraftingService rather than compared from the counts
            // above.
            var canCraft = _craftingService.CanCraft(_selectedRecipe);
            _view.RenderSelectedRecipe(_selectedRecipe, ingredients, canCraft);
        }

        /// <summary>
        /// Icons are updated only for recipes in the current category.
        /// </summary>
        private void RenderRecipeCanCraftImages()
        {
            for (var i = 0; i < _filteredRecipes.Count; i++)
            {
                var recipe = _filteredRecipes[i];
                var canCraft = _craftingService.CanCraft(recipe);

                _view.SetCanCraftImage(recipe, canCraft);
            }
        }
    }
}
