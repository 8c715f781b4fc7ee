/*
 * Spawns and drives a wave of enemies that walk toward a heart target and attack it. StartWave
 * clears any previous wave and places up to one enemy per spawn point, in shuffled order. Each
 * pooled EnemyView is paired with a fresh EnemyModel in _activeEnemies. Tick is skipped while
 * paused or once the heart is dead; otherwise it moves each live enemy on the ground plane until
 * it is in attack range, then attacks on cooldown. An enemy's Died event returns its view to the
 * pool, and emptying a wave that did start raises AllEnemiesClearedByPlayer, while
 * DespawnAllEnemies removes everything without raising it.
 */
using System;
using System.Collections.Generic;
using Domain;
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Presentation
{
    public sealed class EnemyWavePresenter : ITickable, IDisposable
    {
        /// <summary>
        /// Volume passed for the sound played on every enemy death.
        /// </summary>
        private const float EndFightVolume = 1f;

        private readonly EnemyConfig _enemyConfig;
        private readonly EnemyPool _enemyPool;
        private readonly ISoundService _soundService;
        private readonly List<ActiveEnemy> _activeEnemies = new List<ActiveEnemy>();
        /// <summary>
        /// Shuffled spawn point indices, rebuilt on each StartWave; the first _startedEnemyCount
        /// entries pick where enemies appear.
        /// </summary>
        private readonly List<int> _spawnPointOrder = new List<int>();
        private readonly EnemySpawnPointView[] _spawnPoints;
        private readonly IEnemyAttackTarget _heartTarget;
        private readonly GamePauseService _pauseService;

        /// <summary>
        /// Number of enemies the current wave began with; zero means no wave, which stops
        /// OnEnemyDied from reporting a clear.
        /// </summary>
        private int _startedEnemyCount;

        public EnemyWavePresenter(
            EnemyConfig enemyConfig,
            EnemyPool enemyPool,
            EnemySpawnPointView[] spawnPoints,
            IEnemyAttackTarget heartTarget,
            GamePauseService pauseService,
            ISoundService soundService)
        {
            _enemyConfig = enemyConfig;
            _enemyPool = enemyPool;
            _spawnPoints = spawnPoints;
            _heartTarget = heartTarget;
            _pauseService = pauseService;
            _soundService = soundService;
        }

        public event Action AllEnemiesClearedByPlayer;

        public void Dispose()
        {
            DespawnAllEnemies();
        }

        public void Tick()
        {
            // When paused or the heart is lost, enemies freeze in place and their attack cooldowns
            // stop counting too.
            if (_pauseService.IsPaused)
                return;

            if (!_heartTarget.IsAlive)
                return;

            var deltaTime = Time.deltaTime;

            // Runs backwards so RemoveAt(i) below does not shift an unvisited entry into the
            // current index.
            for (var i = _activeEnemies.Count - 1; i >= 0; i--)
            {
                // If something called during an earlier iteration shortened the list, for example
                // DespawnAllEnemies clearing it, this stops before indexing past the end.
                if (i >= _activeEnemies.Count)
                    break;

                var activeEnemy = _activeEnemies[i];

                if (activeEnemy.View == null || activeEnemy.Model == null)
                {
                    _activeEnemies.RemoveAt(i);
                    continue;
                }

                // Inactive or dead enemies stay in the list until their Died handler or a despawn
                // removes them; they are just not advanced.
                if (!activeEnemy.View.gameObject.activeSelf || !activeEnemy.Model.IsAlive)
                    continue;

                // Cooldown is ticked before TickEnemy, so an enemy whose cooldown has just run out
                // can attack in this same frame.
                activeEnemy.Model.TickCooldown(deltaTime);
                TickEnemy(activeEnemy.View, activeEnemy.Model, deltaTime);
            }
        }

        public void StartWave(int enemyCount, PlayerForm enemyForm)
        {
            DespawnAllEnemies();

            // Each spawn point hosts at most one enemy: asking for 5 enemies with 3 points spawns
            // 3.
            _startedEnemyCount = Mathf.Min(enemyCount, _spawnPoints.Length);

            if (_startedEnemyCount <= 0)
                return;

            BuildRandomSpawnOrder();

            for (var i = 0; i < _startedEnemyCount; i++)
            {
                var spawnPoint = _spawnPoints[_spawnPointOrder[i]];
                var spawnPosition = spawnPoint.Position;

                var enemyModel = new EnemyModel();
                enemyModel.Initialize(enemyForm, _enemyConfig);

                var enemyView = _enemyPool.Spawn(spawnPosition);
                enemyView.Initialize(enemyModel, spawnPosition);

                // The handler is removed again in OnEnemyDied or DespawnAllEnemies before the view
                // goes back to the pool, so a reused view carries no stale subscription.
                enemyView.Died += OnEnemyDied;

                _activeEnemies.Add(new ActiveEnemy(enemyView, enemyModel));
            }
        }

        public void DespawnAllEnemies()
        {
            for (var i = 0; i < _activeEnemies.Count; i++)
            {
                var activeEnemy = _activeEnemies[i];

                if (activeEnemy.View == null)
                    continue;

                // Unsubscribing before Despawn keeps a Died raised during despawn from reaching
                // OnEnemyDied and firing the cleared event.
                activeEnemy.View.Died -= OnEnemyDied;
                _enemyPool.Despawn(activeEnemy.View);
            }

            _activeEnemies.Clear();
            // Resetting to zero means an empty list is not treated as a player clear until a new
            // wave starts.
            _startedEnemyCount = 0;
        }

        private void OnEnemyDied(EnemyView enemy)
        {
            // The sound plays for each Died call, before the matching entry is searched for.
            _soundService.Play(SoundType.Eat, EndFightVolume, 1f);
            for (var i = _activeEnemies.Count - 1; i >= 0; i--)
            {
                var activeEnemy = _activeEnemies[i];
                var enemyView = activeEnemy.View;

                if (enemyView != enemy)
                    continue;

                enemyView.Died -= OnEnemyDied;
                _enemyPool.Despawn(enemyView);
                _activeEnemies.RemoveAt(i);
                break;
            }

            // Fires only for a wave that actually started; a despawn goes through
            // DespawnAllEnemies and never reaches here.
            if (_startedEnemyCount > 0 && _activeEnemies.Count == 0)
                AllEnemiesClearedByPlayer?.Invoke();
        }

        private void TickEnemy(EnemyView enemy, EnemyModel model, float deltaTime)
        {
            // The target chooses the attack point relative to this enemy's position.
            var attackPosition = _heartTarget.GetAttackPosition(enemy.Position);
            var toTarget = attackPosition - enemy.Position;
            // Height is ignored, so range and direction are measured on the ground plane only.
            toTarget.y = 0f;

            var attackRange = model.AttackRange;

            // Squared lengths avoid a square root: with AttackRange 2 the enemy stops once the
            // flat distance squared is at most 4.
            if (toTarget.sqrMagnitude <= attackRange * attackRange)
            {
                enemy.SetMoving(false);

                // An enemy in range that is still cooling down stands idle without moving.
                if (!model.CanAttack())
                    return;

                enemy.PlayAttack();
                _heartTarget.ReceiveEnemyDamage(model.Damage);
                model.StartAttackCooldown();
                return;
            }

            var direction = toTarget.normalized;
            // Speed is per second: at MoveSpeed 3 and a 0.02 s frame the enemy steps 0.06 units.
            var movement = direction * model.MoveSpeed * deltaTime;

            enemy.Move(movement);
            enemy.SetFacing(direction);
            enemy.SetMoving(true);
        }

        /// <summary>
        /// Fisher-Yates shuffle of all spawn point indices, so each point is used at most once per
        /// wave.
        /// </summary>
        private void BuildRandomSpawnOrder()
        {
            _spawnPointOrder.Clear();

            for (var i = 0; i < _spawnPoints.Length; i++)
                _spawnPointOrder.Add(i);

            for (var i = 0; i < _spawnPointOrder.Count; i++)
            {
                // The int overload of Random.Range excludes its max, so randomIndex falls in [i,
                // Count-1] and slot i may keep its own value.
                var randomIndex = UnityEngine.Random.Range(i, _spawnPointOrder.Count);
                var temp = _spawnPointOrder[i];

                _spawnPointOrder[i] = _spawnPointOrder[randomIndex];
                _spawnPointOrder[randomIndex] = temp;
            }
        }

        /// <summary>
        /// Pairs a spawned view with the model that holds its stats, alive state and attack
        /// cooldown.
        /// </summary>
        private sealed class ActiveEnemy
        {
            public EnemyView View { get; }
            public EnemyModel Model { get; }

            public ActiveEnemy(EnemyView view, EnemyModel model)
            {
                View = view;
                Model = model;
            }
        }
    }
}
