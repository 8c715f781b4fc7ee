/*
 * Serializable pairing of an item definition with a required quantity, used inside recipe assets;
 * Min keeps the amount at one or more.
 */
using System;
using UnityEngine;

namespace Domain
{
    [Serializable]
    public sealed class CraftIngredient
    {
        [SerializeField]
        private ItemDefinition _item;

        [SerializeField]
        [Min(1)]
        private int _amount = 1;

        public ItemDefinition Item => _item;
        public int Amount => _amount;
    }
}
