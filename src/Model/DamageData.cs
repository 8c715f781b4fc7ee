using Domain;

namespace Model
{
    /// <summary>
    /// One hit: its amount, the attacker's form and the weapon item that struck.
    /// </summary>
    public readonly struct DamageData
    {
        public float Amount { get; }
        public PlayerForm Form { get; }
        public ItemDefinition WeaponItem { get; }

        public DamageData(float amount, PlayerForm form, ItemDefinition weaponItem)
        {
            Amount = amount;
            Form = form;
            WeaponItem = weaponItem;
        }
    }
}
