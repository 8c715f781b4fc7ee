/*
 * A recipe button that shows the output item's icon and reports its recipe to a callback when
 * clicked. Initialize must be called once to register the callback. Render assigns the recipe and
 * clears the can-craft marker, which the owner then sets with SetCanCraftImage.
 */
using System;
using Domain;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public sealed class CraftRecipeButtonView : MonoBehaviour
	{
		[SerializeField] private Button _button;
		[SerializeField] private Image _iconImage;
		
		[Header("Can Craft")]
		[SerializeField] private Image _canCraftImage;

		private CraftRecipeDefinition _recipe;
		private Action<CraftRecipeDefinition> _clicked;

		public CraftRecipeDefinition Recipe => _recipe;

		public void Initialize(Action<CraftRecipeDefinition> clicked)
		{
			_clicked = clicked;
			_button.onClick.AddListener(OnClicked);
		}

		private void OnDestroy()
		{
			_button.onClick.RemoveListener(OnClicked);
		}

		public void Render(CraftRecipeDefinition recipe)
		{
			_recipe = recipe;
			_iconImage.sprite = recipe.OutputItem.Icon;
			_iconImage.enabled = recipe.OutputItem.Icon != null;
			
			SetCanCraftImage(false);
		}
		
		/// <summary>
		/// The marker is optional; a button without one ignores this call.
		/// </summary>
		public void SetCanCraftImage(bool canCraft)
		{
			if (_canCraftImage == null)
			{
				return;
			}

			_canCraftImage.gameObject.SetActive(canCraft);
		}

		private void OnClicked()
		{
			// Clicks before the first Render report nothing.
			if (_recipe == null)
			{
				return;
			}

			_clicked?.Invoke(_recipe);
		}
	}
}
