/*
 * Checks HeartModel's damage order, protection slots, destruction and healing on a heart with 10
 * base max health. Each health report, each armor and fence visual pair and each Destroyed raise
 * is logged.
 */
using System.Collections.Generic;
using Domain;
using Model;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class HeartRulesTests
    {
        private readonly HeartModel _heart = new(Asset<HeartConfig>().With("_baseMaxHealth", 10));
        private readonly List<int> _health = new();
        private readonly List<(HeartProtectionVisualState Armor, HeartProtectionVisualState Fence)> _protection = new();
        private int _destroyed;

        public HeartRulesTests()
        {
            _heart.HealthChanged += (current, max) => _health.Add(current);
            _heart.ProtectionChanged += (armor, fence) => _protection.Add((armor, fence));
            _heart.Destroyed += () => _destroyed++;
        }

        [Fact]
        public void Damage_GoesToFencesLightFirst_ThenArmor_ThenHealth_AndSpentProtectionComesOff()
        {
            _heart.AddFence(ItemPhase.Light, 2);
            _heart.AddFence(ItemPhase.Dark, 2);
            _heart.AddArmor(ItemPhase.Dark, 3);
            // Setup raised protection events of its own; clearing keeps only those from the damage
            // below.
            _protection.Clear();

            // 3 damage: the Light fence's 2 go first, then 1 from the Dark fence, which is left at
            // 1; armor and health are untouched.
            _heart.Damage(3);

            Assert.Empty(_health);
            Assert.Equal((HeartProtectionVisualState.Dark, HeartProtectionVisualState.Dark), _protection[^1]);
            Assert.True(_heart.CanAddFence(ItemPhase.Light));
            Assert.False(_heart.CanAddFence(ItemPhase.Dark));

            // 5 damage: the Dark fence's last 1, then all 3 of the Dark armor, then 1 to health,
            // 10 to 9; spent pieces free their slots.
            _heart.Damage(5);

            Assert.Equal(new[] { 9 }, _health);
            Assert.Equal((HeartProtectionVisualState.None, HeartProtectionVisualState.None), _protection[^1]);
            Assert.True(_heart.CanAddArmor(ItemPhase.Dark));
            Assert.True(_heart.CanAddFence(ItemPhase.Dark));
        }

        [Fact]
        public void Protection_IsOnePerKindAndPhase_AndNeedsPoints()
        {
            Assert.True(_heart.AddArmor(ItemPhase.Light, 2));
            Assert.False(_heart.CanAddArmor(ItemPhase.Light));
            Assert.False(_heart.AddArmor(ItemPhase.Light, 5));
            Assert.True(_heart.CanAddFence(ItemPhase.Light));
            // Zero points is refused even though the Light fence slot is free.
            Assert.False(_heart.AddFence(ItemPhase.Light, 0));
            Assert.True(_heart.AddArmor(ItemPhase.Dark, 1));
            Assert.Equal((HeartProtectionVisualState.Combined, HeartProtectionVisualState.None), _protection[^1]);

            // The refused 5 points did not replace the 2 already on.
            _heart.Damage(4);
            // The 4 damage meets 2 Light and 1 Dark armor, so 1 reaches health.
            Assert.Equal(new[] { 9 }, _health);
        }

        [Fact]
        public void Destruction_HappensOnce_AndADestroyedHeartTakesNoDamageOrHealing()
        {
            // 25 damage against 10 health reports 0, not a negative value, and Destroyed fires
            // once.
            _heart.Damage(25);

            Assert.Equal(new[] { 0 }, _health);
            Assert.Equal(1, _destroyed);

            _heart.Damage(1);
            _heart.Heal(5);

            Assert.Equal(new[] { 0 }, _health);
            Assert.Equal(1, _destroyed);
        }

        [Fact]
        public void Healing_StopsAtMaxHealth_AndIsIgnoredAtFullHealth()
        {
            // Healing at full health raises nothing; after 4 damage leaves 6, healing 10 stops at
            // 10.
            _heart.Heal(3);
            _heart.Damage(4);
            _heart.Heal(10);

            Assert.Equal(new[] { 6, 10 }, _health);
        }
    }
}
