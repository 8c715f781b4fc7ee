/*
 * Plays lore card rewards; the completed callback receives a single LoreCardDefinition.
 */
using System;
using System.Collections.Generic;
using Domain;

namespace Presentation
{
    public interface ILoreCardRewardPlayer
    {
        void Play(IReadOnlyList<LoreCardDefinition> cards, Action<LoreCardDefinition> completed);
    }
}
