/*
 * Shows a short speech message when the hunger stage of the active form gets worse. The Light form
 * has its own last stage and a flag saying whether a stage was seen yet. Every other form shares a
 * second pair. This way, switching forms is not read as a stage change. The first report for a
 * pair only records its stage, so no message appears when the game starts.
 */
using System;
using Model;
using Zenject;

namespace Presentation
{
	public sealed class MiniTalkHungerPresenter : IInitializable, IDisposable
	{
		private readonly PlayerHungerModel _hunger;
		private readonly MiniTalkService _miniTalk;
		private bool _hasLightStage;
		private bool _hasDarkStage;
		private HungerStage _lastLightStage;
		private HungerStage _lastDarkStage;

		public MiniTalkHungerPresenter(PlayerHungerModel hunger, MiniTalkService miniTalk)
		{
			_hunger = hunger;
			_miniTalk = miniTalk;
		}

		public void Initialize()
		{
			_hunger.ActiveHungerChanged += OnActiveHungerChanged;
		}

		public void Dispose()
		{
			_hunger.ActiveHungerChanged -= OnActiveHungerChanged;
		}

		private void OnActiveHungerChanged(PlayerForm form, float value, float maxValue, float percent, HungerStage stage)
		{
			if (form == PlayerForm.Light)
			{
				HandleStageChanged(stage, ref _lastLightStage, ref _hasLightStage);
				return;
			}

			HandleStageChanged(stage, ref _lastDarkStage, ref _hasDarkStage);
		}

		private void HandleStageChanged(HungerStage currentStage, ref HungerStage lastStage, ref bool hasLastStage)
		{
			if (!hasLastStage)
			{
				lastStage = currentStage;
				hasLastStage = true;
				return;
			}

			if (currentStage == lastStage)
			{
				return;
			}

			// Severity decides the direction, not enum order. Hungry to Starving shows a message.
			// Starving to Hungry only records the new stage.
			bool isWorsened = GetStageSeverity(currentStage) > GetStageSeverity(lastStage);

			lastStage = currentStage;

			if (!isWorsened)
			{
				return;
			}

			// Only Hungry and Starving have messages, so a worsening to any other stage stays
			// silent.
			ShowStageMessage(currentStage);
		}

		private void ShowStageMessage(HungerStage stage)
		{
			switch (stage)
			{
				case HungerStage.Hungry:
					_miniTalk.Show(MiniTalkMessageType.HungerHungry);
					break;

				case HungerStage.Starving:
					_miniTalk.Show(MiniTalkMessageType.HungerStarving);
					break;
			}
		}
		
		private int GetStageSeverity(HungerStage stage)
		{
			switch (stage)
			{
				case HungerStage.Normal:
					return 0;

				case HungerStage.Hungry:
					return 1;

				case HungerStage.Starving:
					return 2;

				// Unlisted stages count as Normal, so moving to one of them is never treated as a
				// worsening.
				default:
					return 0;
			}
		}
	}
}
