/*
 * Recipe asset describing one crafting result. It holds a title, description and category for
 * display, an output item with a count of at least one, and the list of required ingredients.
 */
using System.Collections.Generic;
using Model;
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(menuName = "Configs/Crafting/Recipe")]
    public sealed class CraftRecipeDefinition : ScriptableObject
    {
        [SerializeField]
        private string _title;

        [SerializeField]
        [TextArea]
        private string _description;

        [SerializeField]
        private CraftRecipeCategory _category;

        [Header("Output")]
        [SerializeField]
        private ItemDefinition _outputItem;

        [SerializeField]
        [Min(1)]
        private int _outputAmount = 1;

        [Header("Ingredients")]
        [SerializeField]
        private CraftIngredient[] _ingredients;

        public string Title => _title;
        public string Description => _description;
        public ItemDefinition OutputItem => _outputItem;
        public int OutputAmount => _outputAmount;
        public CraftRecipeCategory Category => _category;
        /// <summary>
        /// Falls back to a shared empty array when the serialized array is null, so callers can
        /// iterate without a null check; otherwise it is the serialized array itself, not a copy.
        /// </summary>
        public IReadOnlyList<CraftIngredient> Ingredients => _ingredients ?? System.Array.Empty<CraftIngredient>();
    }
}
