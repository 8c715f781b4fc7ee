/*
 * Drives the crafting window's UI: it shows and hides the panel, builds recipe buttons and
 * ingredient rows from data passed in, and turns button and toggle input into the RecipeSelected,
 * CraftRequested and CategorySelected events. The view holds no crafting logic. A caller first
 * renders a recipe list, then handles the events and pushes back the selected recipe, its
 * ingredient data and whether it can be crafted. Spawned buttons and ingredient rows are kept in
 * two lists, so each re-render destroys the previous set first. Visibility goes through the tween
 * component when one is assigned, and otherwise through activating the panel root.
 */
using System;
using System.Collections.Generic;
using Domain;
using Model;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace View
{
	public sealed class CraftingPanelView : MonoBehaviour
	{
		[SerializeField] private UIPanelTweenView _craftPanelTween;

		[Header("Recipe List")]
		[SerializeField] private RectTransform _recipeListRoot;
		[SerializeField] private CraftRecipeButtonView _recipeButtonPrefab;

		[SerializeField] private RectTransform _craftPanelRoot;
		
		[Header("Categories")]
		[SerializeField] private Toggle _protectionToggle;
		[SerializeField] private Toggle _powerToggle;
		[SerializeField] private Toggle _recoveryToggle;
		[SerializeField] private Toggle _weaponToggle;

		[Header("Recipe Details")]
		[SerializeField] private TMP_Text _titleText;
		[SerializeField] private TMP_Text _descriptionText;
		[SerializeField] private Image _outputIconImage;

		[Header("Ingredients")]
		[SerializeField] private RectTransform _ingredientsRoot;
		[SerializeField] private CraftIngredientView _ingredientPrefab;

		[Header("Buttons")]
		[SerializeField] private Button _craftButton;
		[SerializeField] private Button _closeCraftPanelButton;

		[Inject]
		private ISoundService _soundService;

		/// <summary>
		/// Buttons spawned by RenderRecipeList, in recipe order. SetCanCraftImage searches this
		/// list to find a recipe's button.
		/// </summary>
		private readonly List<CraftRecipeButtonView> _recipeButtons = new();
		/// <summary>
		/// Rows spawned by RenderIngredients. They are destroyed on every new selection and on
		/// RenderEmpty.
		/// </summary>
		private readonly List<CraftIngredientView> _ingredientViews = new();

		
		public event Action<CraftRecipeDefinition> RecipeSelected;
		public event Action CraftRequested;
		public event Action<CraftRecipeCategory> CategorySelected;
        
		/// <summary>
		/// The tween's own flag wins when a tween is assigned. With neither a tween nor a root, the
		/// panel reports hidden.
		/// </summary>
		public bool IsPanelVisible
		{
			get
			{
				if (_craftPanelTween != null)
				{
					return _craftPanelTween.IsVisible;
				}

				return _craftPanelRoot != null && _craftPanelRoot.gameObject.activeSelf;
			}
		}
		
		private void Awake()
		{
			// Starts closed, instantly and with no close sound, so startup does not depend on how
			// the panel was left in the scene.
			HidePanelInstantSilently();
		}

		/// <summary>
		/// Listeners are added here and removed in OnDisable, so disabling and re-enabling the view
		/// never stacks duplicate handlers.
		/// </summary>
		private void OnEnable()
		{
			if (_craftButton != null)
			{
				_craftButton.onClick.AddListener(OnCraftClicked);
			}
			
			if (_closeCraftPanelButton != null)
			{
				_closeCraftPanelButton.onClick.AddListener(ClosePanel);
			}
			
			if (_protectionToggle != null)
			{
				_protectionToggle.onValueChanged.AddListener(OnProtectionToggleChanged);
			}

			if (_powerToggle != null)
			{
				_powerToggle.onValueChanged.AddListener(OnPowerToggleChanged);
			}

			if (_recoveryToggle != null)
			{
				_recoveryToggle.onValueChanged.AddListener(OnRecoveryToggleChanged);
			}

			if (_weaponToggle != null)
			{
				_weaponToggle.onValueChanged.AddListener(OnWeaponToggleChanged);
			}
		}

		private void OnDisable()
		{
			if (_craftButton != null)
			{
				_craftButton.onClick.RemoveListener(OnCraftClicked);
			}
			
			if (_closeCraftPanelButton != null)
			{
				_closeCraftPanelButton.onClick.RemoveListener(ClosePanel);
			}
			
			if (_protectionToggle != null)
			{
				_protectionToggle.onValueChanged.RemoveListener(OnProtectionToggleChanged);
			}

			if (_powerToggle != null)
			{
				_powerToggle.onValueChanged.RemoveListener(OnPowerToggleChanged);
			}

			if (_recoveryToggle != null)
			{
				_recoveryToggle.onValueChanged.RemoveListener(OnRecoveryToggleChanged);
			}

			if (_weaponToggle != null)
			{
				_weaponToggle.onValueChanged.RemoveListener(OnWeaponToggleChanged);
			}
		}

		public void OpenPanel()
		{
			// This guard keeps a second open request from replaying the open sound and restarting
			// the show tween.
			if (IsPanelVisible)
			{
				return;
			}
			
			if(_soundService != null)
				_soundService.Play(SoundType.OpenCrafting);

			SetPanelVisible(true, false);
		}

		public void ClosePanel()
		{
			// When already hidden, it still forces an instant silent hide to clear any leftover
			// visible state, but it plays no close sound.
			if (!IsPanelVisible)
			{
				HidePanelInstantSilently();
				return;
			}
			
			if(_soundService != null)
				_soundService.Play(SoundType.CloseCrafting);

			SetPanelVisible(false, false);
		}

		public void HidePanelInstantSilently()
		{
			SetPanelVisible(false, true);
		}

		/// <summary>
		/// Sets the toggles to match a category chosen elsewhere without firing onValueChanged, so
		/// CategorySelected is not raised back to the caller. A category that matches none of the
		/// four leaves every toggle off.
		/// </summary>
		public void SetSelectedCategory(CraftRecipeCategory category)
		{
			if (_protectionToggle != null)
			{
				_protectionToggle.SetIsOnWithoutNotify(category == CraftRecipeCategory.Protection);
			}

			if (_powerToggle != null)
			{
				_powerToggle.SetIsOnWithoutNotify(category == CraftRecipeCategory.Power);
			}

			if (_recoveryToggle != null)
			{
				_recoveryToggle.SetIsOnWithoutNotify(category == CraftRecipeCategory.Recovery);
			}

			if (_weaponToggle != null)
			{
				_weaponToggle.SetIsOnWithoutNotify(category == CraftRecipeCategory.Weapon);
			}
		}

		/// <summary>
		/// Replaces all recipe buttons with one per recipe, each wired to OnRecipeButtonClicked and
		/// starting with its can-craft image off. Call SetCanCraftImages afterwards to mark the
		/// craftable ones.
		/// </summary>
		public void RenderRecipeList(IReadOnlyList<CraftRecipeDefinition> recipes)
		{
			ClearRecipeButtons();

			for (int i = 0; i < recipes.Count; i++)
			{
				CraftRecipeButtonView buttonView = Instantiate(
					_recipeButtonPrefab,
					_recipeListRoot
				);

				buttonView.Initialize(OnRecipeButtonClicked);
				buttonView.Render(recipes[i]);
				buttonView.SetCanCraftImage(false);

				_recipeButtons.Add(buttonView);
			}
		}

		/// <summary>
		/// A null recipe falls back to RenderEmpty. Otherwise the craft button's interactable state
		/// follows canCraft, and the output image is disabled when the item has no icon, so no
		/// empty sprite shows.
		/// </summary>
		public void RenderSelectedRecipe(
			CraftRecipeDefinition recipe,
			IReadOnlyList<CraftIngredientViewData> ingredients,
			bool canCraft)
		{
			if (recipe == null)
			{
				RenderEmpty();
				return;
			}

			_titleText.text = recipe.Title;
			_descriptionText.text = recipe.Description;

			_outputIconImage.sprite = recipe.OutputItem.Icon;
			_outputIconImage.enabled = recipe.OutputItem.Icon != null;

			_craftButton.interactable = canCraft;

			RenderIngredients(ingredients);
		}

		/// <summary>
		/// Clears the details area, removes the ingredient rows and disables the craft button,
		/// leaving the panel in a no-selection state.
		/// </summary>
		public void RenderEmpty()
		{
			_titleText.text = string.Empty;
			_descriptionText.text = string.Empty;
			_outputIconImage.sprite = null;
			_outputIconImage.enabled = false;
			_craftButton.interactable = false;

			ClearIngredients();
		}
		
		/// <summary>
		/// Updates only the first button whose Recipe compares equal to the given one. A null
		/// recipe, or a recipe with no button, changes nothing.
		/// </summary>
		public void SetCanCraftImage(CraftRecipeDefinition recipe, bool canCraft)
		{
			if (recipe == null)
			{
				return;
			}

			for (int i = 0; i < _recipeButtons.Count; i++)
			{
				CraftRecipeButtonView buttonView = _recipeButtons[i];

				if (buttonView.Recipe != recipe)
				{
					continue;
				}

				buttonView.SetCanCraftImage(canCraft);
				return;
			}
		}

		public void SetCanCraftImages(
			IReadOnlyList<CraftRecipeDefinition> recipes,
			IReadOnlyList<bool> canCraftValues)
		{
			// Pairs recipes and flags by index and stops at the shorter list: with 5 recipes and 3
			// flags, only the first 3 recipes are updated.
			int count = Mathf.Min(recipes.Count, canCraftValues.Count);

			for (int i = 0; i < count; i++)
			{
				SetCanCraftImage(recipes[i], canCraftValues[i]);
			}
		}
        
		/// <summary>
		/// instant picks ShowInstant/HideInstant over the animated Show/Hide. Without a tween it
		/// falls back to toggling the root, and with neither it does nothing.
		/// </summary>
		private void SetPanelVisible(bool isVisible, bool instant)
		{
			if (_craftPanelTween != null)
			{
				if (instant)
				{
					if (isVisible)
					{
						_craftPanelTween.ShowInstant();
					}
					else
					{
						_craftPanelTween.HideInstant();
					}

					return;
				}

				if (isVisible)
				{
					_craftPanelTween.Show();
				}
				else
				{
					_craftPanelTween.Hide();
				}

				return;
			}

			if (_craftPanelRoot != null)
			{
				_craftPanelRoot.gameObject.SetActive(isVisible);
			}
		}

		private void RenderIngredients(IReadOnlyList<CraftIngredientViewData> ingredients)
		{
			// Old rows are destroyed before new ones are spawned, one per ingredient and in list
			// order.
			ClearIngredients();

			for (int i = 0; i < ingredients.Count; i++)
			{
				CraftIngredientView ingredientView = Instantiate(
					_ingredientPrefab,
					_ingredientsRoot
				);

				ingredientView.Render(ingredients[i]);
				_ingredientViews.Add(ingredientView);
			}
		}

		/// <summary>
		/// Only a toggle turning on reports its category; the off transition is ignored. The power,
		/// recovery and weapon handlers follow the same pattern.
		/// </summary>
		private void OnProtectionToggleChanged(bool isOn)
		{
			if (!isOn)
			{
				return;
			}

			CategorySelected?.Invoke(CraftRecipeCategory.Protection);
		}

		private void OnPowerToggleChanged(bool isOn)
		{
			if (!isOn)
			{
				return;
			}

			CategorySelected?.Invoke(CraftRecipeCategory.Power);
		}

		private void OnRecoveryToggleChanged(bool isOn)
		{
			if (!isOn)
			{
				return;
			}

			CategorySelected?.Invoke(CraftRecipeCategory.Recovery);
		}

		private void OnRecipeButtonClicked(CraftRecipeDefinition recipe)
		{
			RecipeSelected?.Invoke(recipe);
		}

		private void OnCraftClicked()
		{
			CraftRequested?.Invoke();
		}
		
		private void ClearRecipeButtons()
		{
			for (int i = 0; i < _recipeButtons.Count; i++)
			{
				// Destroy takes effect at the end of the frame, but the list is emptied at once,
				// so only the newly built set is tracked afterwards.
				Destroy(_recipeButtons[i].gameObject);
			}

			_recipeButtons.Clear();
		}

		private void ClearIngredients()
		{
			for (int i = 0; i < _ingredientViews.Count; i++)
			{
				Destroy(_ingredientViews[i].gameObject);
			}

			_ingredientViews.Clear();
		}

		private void OnWeaponToggleChanged(bool isOn)
		{
			if (!isOn)
			{
				return;
			}

			CategorySelected?.Invoke(CraftRecipeCategory.Weapon);
		}
	}
}
