/*
 * Checks EnemyWavePresenter against a host scene with three spawn points. Each test instance
 * resets the host and builds the presenter. The tests find live enemies through FindObjectsOfType
 * and count AllEnemiesClearedByPlayer raises, to tell a kill by the player from a despawn or a
 * replaced wave.
 */
using System.Linq;
using Model;
using Presentation;
using UnityEngine;
using View;
using Xunit;
using static Game.Tests.TestData;

namespace Game.Tests
{
    public sealed class EnemyWaveRulesTests
    {
        private readonly EnemyWavePresenter _waves;
        private readonly HeartView _heart;
        private int _cleared;

        public EnemyWaveRulesTests()
        {
            Host.Reset();
            _waves = Waves(3, SilentSound(), new GamePauseService(), out _heart);
            _waves.AllEnemiesClearedByPlayer += () => _cleared++;
        }

        private static EnemyView[] Enemies() => Object.FindObjectsOfType<EnemyView>();

        /// <summary>
        /// The tests count enemies right after this, so they expect 1000 damage to remove an enemy
        /// at once.
        /// </summary>
        private static void Kill(EnemyView enemy) => enemy.TakeDamage(new DamageData(1000f, PlayerForm.Light, null));

        [Fact]
        public void AWave_IsCappedAtTheSpawnPoints_EachEnemyOnItsOwnPoint_InTheGivenForm()
        {
            _waves.StartWave(8, PlayerForm.Light);

            var enemies = Enemies();
            Assert.Equal(3, enemies.Length);
            Assert.Equal(3, enemies.Select(e => e.Position).Distinct().Count());
            Assert.All(enemies, e => Assert.Equal(PlayerForm.Light, e.Form));
        }

        [Fact]
        public void KillingTheLastEnemy_ClearsTheWave_Once()
        {
            _waves.StartWave(2, PlayerForm.Dark);

            Kill(Enemies()[0]);
            Assert.Equal(0, _cleared);
            Kill(Enemies()[0]);

            Assert.Equal(1, _cleared);
            Assert.Empty(Enemies());
        }

        [Fact]
        public void DespawningOrReplacingAWave_IsNoClear_AndNeitherIsAnEmptyWave()
        {
            _waves.StartWave(2, PlayerForm.Dark);
            Kill(Enemies()[0]);
            // Starting a new wave drops the one enemy left from the old wave rather than adding to
            // it, and that removal counts as no clear.
            _waves.StartWave(1, PlayerForm.Dark);
            Assert.Single(Enemies());
            _waves.DespawnAllEnemies();
            _waves.StartWave(0, PlayerForm.Dark);

            Assert.Empty(Enemies());
            Assert.Equal(0, _cleared);
        }

        [Fact]
        public void AHitThatEndsTheGameAndClearsTheWave_EndsTheTick()
        {
            // The heart is placed where an enemy's hit lands during the first Tick; despawning
            // from the damage handler empties the wave while Tick is still running over it.
            _heart.transform.position = new Vector3(11f, 0f, 10f);
            // The heart's fall brings the ending, which clears the wave under the tick.
            _heart.EnemyDamageReceived += _ => _waves.DespawnAllEnemies();
            _waves.StartWave(2, PlayerForm.Dark);

            _waves.Tick();

            Assert.Empty(Enemies());
        }
    }
}
