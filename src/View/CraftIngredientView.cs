/*
 * Draws one crafting ingredient row from a value struct: icon, title and held-versus-required
 * count. The caller builds the struct and Render copies its fields onto the UI.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace View
{
	public sealed class CraftIngredientView : MonoBehaviour
	{
		[SerializeField] private Image _iconImage;
		[SerializeField] private TMP_Text _titleText;
		[SerializeField] private TMP_Text _amountText;

		public void Render(CraftIngredientViewData data)
		{
			_iconImage.sprite = data.Icon;
			// The image is turned off when there is no icon, so no empty white box is drawn.
			_iconImage.enabled = data.Icon != null;

			_titleText.text = data.Title;
			// Shows held over required, e.g. holding 3 of 5 needed gives "3/5".
			_amountText.text = string.Format(
				"{0}/{1}",
				data.CurrentAmount,
				data.RequiredAmount
			);
		}
	}

	public readonly struct CraftIngredientViewData
	{
		public readonly Sprite Icon;
		public readonly string Title;
		public readonly int RequiredAmount;
		public readonly int CurrentAmount;

		public CraftIngredientViewData(
			Sprite icon,
			string title,
			int requiredAmount,
			int currentAmount)
		{
			Icon = icon;
			Title = title;
			RequiredAmount = requiredAmount;
			CurrentAmount = currentAmount;
		}
	}
}
