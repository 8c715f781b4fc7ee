/*
 * Runs the game as a series of configured cycles and decides when it ends. Initialize starts cycle
 * 0. Every DayPhase change despawns the current wave and advances _cycleIndex, then either starts
 * the next cycle or finishes once CycleCount is reached. A cycle may first play a dialogue under
 * pause, then picks music and starts a wave whose form is the opposite of the player's form for
 * that phase. A cleared wave switches to calm music and can offer reward cards once per cycle, and
 * _gameFinished turns later events into no-ops after either ending path runs.
 */
using System;
using Domain;
using Model;
using View;
using Zenject;

namespace Presentation
{
    public sealed class GameCyclePresenter : IInitializable, IDisposable
    {
        /// <summary>
        /// Volume for the end-of-fight sound.
        /// </summary>
        private const float EndFightVolume = 1.4f;
        private readonly GameCycleConfig _config;
        private readonly IReadOnlyGameTime _gameTime;
        private readonly EnemyWavePresenter _enemyWave;
        private readonly GamePauseService _pauseService;
        private readonly PlayerConfig _playerConfig;
        private readonly ResourceUsageModel _resourceUsage;
        private readonly IDialoguePlayer _dialoguePlayer;
        private readonly ILoreCardRewardPlayer _rewardPlayer;
        private readonly HeartDecorationView _heartDecorationView;
        private readonly IGameEndingView _endingView;
        private readonly HeartModel _heart;
        private readonly ISoundService _soundService;

        private int _cycleIndex;
        /// <summary>
        /// Keeps the reward offer to one per cycle even if the cleared event fires again;
        /// StartCurrentCycle resets it.
        /// </summary>
        private bool _rewardShownInCurrentCycle;
        /// <summary>
        /// Set once by FinishGame; phase changes and clear events are ignored after that.
        /// </summary>
        private bool _gameFinished;

        public GameCyclePresenter(
            GameCycleConfig config,
            IReadOnlyGameTime gameTime,
            EnemyWavePresenter enemyWave,
            GamePauseService pauseService,
            PlayerConfig playerConfig,
            ResourceUsageModel resourceUsage,
            HeartModel heart,
            IDialoguePlayer dialoguePlayer,
            ILoreCardRewardPlayer rewardPlayer,
            HeartDecorationView heartDecorationView,
            IGameEndingView endingView,
            ISoundService soundService)
        {
            _config = config;
            _gameTime = gameTime;
            _enemyWave = enemyWave;
            _pauseService = pauseService;
            _playerConfig = playerConfig;
            _resourceUsage = resourceUsage;
            _heart = heart;
            _dialoguePlayer = dialoguePlayer;
            _rewardPlayer = rewardPlayer;
            _heartDecorationView = heartDecorationView;
            _endingView = endingView;
            _soundService = soundService;
        }

        public void Initialize()
        {
            // Handlers are attached before the first cycle starts, so a clear or a heart loss
            // during it is observed.
            _gameTime.PhaseChanged += OnPhaseChanged;
            _enemyWave.AllEnemiesClearedByPlayer += OnAllEnemiesClearedByPlayer;
            _heart.Destroyed += OnHeartDestroyed;

            _cycleIndex = 0;

            // Calm music for the current phase plays first; StartCurrentCycle may immediately
            // replace it with dialogue-phase or fight music.
            PlayCalmMusic(_gameTime.Phase);
            StartCurrentCycle();
        }

        public void Dispose()
        {
            _gameTime.PhaseChanged -= OnPhaseChanged;
            _enemyWave.AllEnemiesClearedByPlayer -= OnAllEnemiesClearedByPlayer;
            _heart.Destroyed -= OnHeartDestroyed;
        }

        private void OnHeartDestroyed()
        {
            FinishGame(GameEndingType.HeartDestroyed);
        }

        private void OnPhaseChanged(DayPhase phase)
        {
            if (_gameFinished)
                return;

            // The wave ends with the timer, not with the player clearing it, so no reward or
            // end-fight sound is given.
            EndCurrentCycleByTimer();

            _cycleIndex++;

            // With CycleCount 3, cycles 0, 1 and 2 are played; the third phase change reaches
            // index 3 and finishes the game.
            if (_cycleIndex >= _config.CycleCount)
            {
                FinishGame();
                return;
            }

            StartCurrentCycle();
        }

        private void StartCurrentCycle()
        {
            var cycle = _config.GetCycle(_cycleIndex);

            // A missing cycle definition ends the game instead of leaving it without a wave.
            if (cycle == null)
            {
                FinishGame();
                return;
            }

            _rewardShownInCurrentCycle = false;

            if (cycle.HasDialogue)
            {
                PlayCalmMusic(cycle.Phase);

                _pauseService.Pause();
                // Gameplay for this cycle starts only from the dialogue's completion callback,
                // after unpausing; the return below keeps it from also starting at once.
                _dialoguePlayer.Play(cycle.StartDialogue, () =>
                {
                    _pauseService.Resume();
                    StartGameplayPart(cycle);
                });

                return;
            }

            StartGameplayPart(cycle);
        }

        private void StartGameplayPart(GameCycleDefinition cycle)
        {
            if (cycle == null)
                return;

            // Fight music plays only when enemies will actually spawn; a cycle with zero enemies
            // keeps calm music.
            if (cycle.EnemyCount > 0)
                PlayFightMusic(cycle.Phase);
            else
                PlayCalmMusic(cycle.Phase);

            var playerForm = GetPlayerFormForPhase(cycle.Phase);
            // Enemies always take the form opposite to the player's form for the cycle's phase.
            var enemyForm = GetOppositeForm(playerForm);

            // StartWave replaces any wave that is still alive.
            _enemyWave.StartWave(cycle.EnemyCount, enemyForm);
        }

        private void EndCurrentCycleByTimer()
        {
            _enemyWave.DespawnAllEnemies();
        }

        private void OnAllEnemiesClearedByPlayer()
        {
            if (_gameFinished)
                return;

            // The cycle is looked up again from the index, so the handler sees the cycle that is
            // running now.
            var cycle = _config.GetCycle(_cycleIndex);

            if (cycle == null)
                return;

            // Music returns to calm after every cleared fight, even when no reward follows.
            if (cycle.EnemyCount > 0)
            {
                _soundService.Play(SoundType.EndFight, EndFightVolume, 1f);
                PlayCalmMusic(cycle.Phase);
            }

            // A reward requires all of: not shown yet this cycle, enabled on the cycle, at least
            // one enemy, and a non-empty card list.
            if (_rewardShownInCurrentCycle)
                return;

            if (!cycle.RewardIfAllEnemiesKilled)
                return;

            if (cycle.EnemyCount <= 0)
                return;

            if (cycle.RewardCards == null || cycle.RewardCards.Count == 0)
                return;

            // Set before the card choice opens, so another clear event during the choice cannot
            // open a second one.
            _rewardShownInCurrentCycle = true;

            _pauseService.Pause();
            // The game stays paused until a card is picked; the chosen card is added to the heart
            // decoration before resuming.
            _rewardPlayer.Play(cycle.RewardCards, selectedCard =>
            {
                _heartDecorationView.AddDecoration(selectedCard);
                _pauseService.Resume();
            });
        }

        private void FinishGame()
        {
            // On this path the ending comes from how resources were used, judged against
            // DominanceDifference.
            var ending = _resourceUsage.CalculateEnding(_config.DominanceDifference);
            FinishGame(ending);
        }

        private void FinishGame(GameEndingType ending)
        {
            // Whichever path reaches here first decides the ending; a later heart loss or final
            // phase change changes nothing.
            if (_gameFinished)
                return;

            _gameFinished = true;

            // Enemies are removed and time is paused before the ending screen shows the light and
            // dark resource totals.
            _enemyWave.DespawnAllEnemies();
            _pauseService.Pause();
            _endingView.Show(ending, _resourceUsage.LightResourcesUsed, _resourceUsage.DarkResourcesUsed);
        }

        private void PlayFightMusic(DayPhase phase)
        {
            var soundType = phase == DayPhase.Day ? SoundType.DayBackgroundFightMusic : SoundType.NightBackgroundFightMusic;
            _soundService.PlayLoop(soundType);
        }

        private void PlayCalmMusic(DayPhase phase)
        {
            var soundType = phase == DayPhase.Day ? SoundType.DayBackgroundMusic : SoundType.NightBackgroundMusic;
            _soundService.PlayLoop(soundType);
        }

        private PlayerForm GetPlayerFormForPhase(DayPhase phase)
        {
            return phase == DayPhase.Day ? _playerConfig.DayForm : _playerConfig.NightForm;
        }

        private PlayerForm GetOppositeForm(PlayerForm form)
        {
            // Any form other than Light maps to Light.
            return form == PlayerForm.Light ? PlayerForm.Dark : PlayerForm.Light;
        }
    }
}
