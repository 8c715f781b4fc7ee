/*
 * Asset describing one inventory item: display data (title, two icons, type, description), the
 * phase it belongs to, whether it can be used, a list of effects, an optional weapon definition
 * and food settings such as the consume sound. Every value comes from the inspector and is exposed
 * read-only.
 */
using Model;
using System.Collections.Generic;
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(menuName = "Configs/Inventory/Item Definition")]
    public sealed class ItemDefinition : ScriptableObject
    {
        [Header("Identity")]
        [SerializeField] private string _title;
        [SerializeField] private Sprite _icon;
        [SerializeField] private Sprite _fullIcon;
        [SerializeField] private ItemType _type;

        [Header("Phase")]
        [SerializeField] private ItemPhase _phase;

        [Header("Usage")]
        [SerializeField] private bool _isUsable;
        /// <summary>
        /// TextArea gives the description a multi-line box in the inspector.
        /// </summary>
        [TextArea]
        [SerializeField] private string _description;

        [Header("Effects")]
        [SerializeField] private List<ItemEffectConfig> _effects = new();

        [Header("Weapon")]
        [SerializeField] private WeaponDefinition _weaponDefinition;

        [Header("Food")]
        [SerializeField] private bool _isFood;
        [SerializeField] private ItemConsumeSoundType _consumeSoundType;
        /// <summary>
        /// This flag is only stored and exposed here; its meaning is decided by whatever code reads
        /// CanUseInAnyForm.
        /// </summary>
        [SerializeField] private bool _canUseInAnyForm;

        public bool CanUseInAnyForm => _canUseInAnyForm;
        public ItemConsumeSoundType ConsumeSoundType => _consumeSoundType;
        public bool IsFood => _isFood;
        public string Title => _title;
        public Sprite Icon => _icon;
        public Sprite FullIcon => _fullIcon;
        public ItemType Type => _type;
        public ItemPhase Phase => _phase;
        public bool IsUsable => _isUsable;
        public string Description => _description;
        public IReadOnlyList<ItemEffectConfig> Effects => _effects;
        public WeaponDefinition WeaponDefinition => _weaponDefinition;
        /// <summary>
        /// An item counts as a weapon exactly when a weapon definition is assigned, so clearing
        /// that reference turns it back into a plain item.
        /// </summary>
        public bool IsWeapon => _weaponDefinition != null;
    }
}
