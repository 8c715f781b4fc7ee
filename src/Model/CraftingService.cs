using Domain;

namespace Model
{
    /// <summary>
    /// Crafts recipes from the inventory and counts every ingredient used, light or dark, for the
    /// ending.
    /// </summary>
    public sealed class CraftingService
    {
        private readonly InventoryModel _inventory;
        private readonly ResourceUsageModel _resourceUsage;

        public CraftingService(InventoryModel inventory, ResourceUsageModel resourceUsage)
        {
            _inventory = inventory;
            _resourceUsage = resourceUsage;
        }

        public bool CanCraft(CraftRecipeDefinition recipe)
        {
            if (recipe == null || recipe.OutputItem == null)
            {
                return false;
            }

            foreach (var ingredient in recipe.Ingredients)
            {
                if (ingredient == null || _inventory.GetAmount(ingredient.Item) < ingredient.Amount)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Changes nothing when it fails, including when the output does not fit.
        /// </summary>
        public bool TryCraft(CraftRecipeDefinition recipe)
        {
            if (!CanCraft(recipe) ||
                !_inventory.TryExchange(recipe.Ingredients, recipe.OutputItem, recipe.OutputAmount))
            {
                return false;
            }

            foreach (var ingredient in recipe.Ingredients)
            {
                _resourceUsage.RegisterUsedResource(ingredient.Item, ingredient.Amount);
            }

            return true;
        }
    }
}
