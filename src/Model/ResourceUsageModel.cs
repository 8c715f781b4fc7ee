/*
 * Accumulates used item amounts into light and dark totals, then derives an ending from their
 * difference.
 */
using System;
using Domain;

namespace Model
{
    public sealed class ResourceUsageModel
    {
        public event Action Changed;

        public int LightResourcesUsed { get; private set; }

        public int DarkResourcesUsed { get; private set; }

        public void RegisterUsedResource(ItemDefinition item, int amount)
        {
            if (item == null)
            {
                return;
            }

            if (amount <= 0)
            {
                return;
            }

            // Any phase other than Light counts toward the dark total.
            if (item.Phase == ItemPhase.Light)
            {
                LightResourcesUsed += amount;
            }
            else
            {
                DarkResourcesUsed += amount;
            }

            Changed?.Invoke();
        }

        public GameEndingType CalculateEnding(int dominanceDifference)
        {
            // Example: light 7 and dark 2 with a threshold of 5 give a difference of 5, which
            // reaches the threshold and yields LightDominance.
            int difference = LightResourcesUsed - DarkResourcesUsed;

            // With a threshold of zero, equal totals give LightDominance, because the light check
            // runs first.
            if (difference >= dominanceDifference)
            {
                return GameEndingType.LightDominance;
            }

            if (difference <= -dominanceDifference)
            {
                return GameEndingType.DarkDominance;
            }

            return GameEndingType.Undecided;
        }
    }
}
