/*
 * Drives a game clock from Unity's frame time and mirrors it onto a clock view and the scene
 * lighting. Zenject calls Initialize to subscribe to the clock's events and draw everything once,
 * Tick each frame to advance the clock, and Dispose to unsubscribe. Any time change redraws the
 * clock arrow and the lighting. Minute, day and phase changes only redraw the day text.
 */
using System;
using Config;
using Model;
using UnityEngine;
using View;
using Zenject;

namespace Presentation
{
	public sealed class DayNightCyclePresenter : IInitializable, ITickable, IDisposable
	{
		private const float MinutesPerDay = 1440f;

		private readonly IGameTime _gameTime;
		private readonly DayNightCycleConfig _config;
		private readonly TimeOfDayClockView _clockView;
		private readonly DayNightLightingView _lightingView;

		public DayNightCyclePresenter(IGameTime gameTime, DayNightCycleConfig config,
			TimeOfDayClockView clockView, DayNightLightingView lightingView)
		{
			_gameTime = gameTime;
			_config = config;
			_clockView = clockView;
			_lightingView = lightingView;
		}

		public void Initialize()
		{
			_gameTime.GameTimeChanged += OnGameTimeChanged;
			_gameTime.MinuteChanged += OnMinuteChanged;
			_gameTime.DayChanged += OnDayChanged;
			_gameTime.PhaseChanged += OnPhaseChanged;
			RenderAll();
		}

		public void Dispose()
		{
			_gameTime.GameTimeChanged -= OnGameTimeChanged;
			_gameTime.MinuteChanged -= OnMinuteChanged;
			_gameTime.DayChanged -= OnDayChanged;
			_gameTime.PhaseChanged -= OnPhaseChanged;
		}

		public void Tick()
		{
			// Unscaled time keeps the clock running while Time.timeScale is zero, for example
			// while the game is paused.
			float deltaTime = _config.UseUnscaledTime ? Time.unscaledDeltaTime : Time.deltaTime;
			_gameTime.Tick(deltaTime);
		}

		private void OnGameTimeChanged()
		{
			float normalizedDay = GetClockNormalizedDay();
			_clockView.RenderArrow(_gameTime.Hour, _gameTime.Minute);
			_lightingView.Render(normalizedDay, _config);
		}

		private void OnMinuteChanged()
		{
			RenderText();
		}

		private void OnDayChanged(int currentDay)
		{
			RenderText();
		}

		private void OnPhaseChanged(DayPhase phase)
		{
			RenderText();
		}

		private void RenderAll()
		{
			float normalizedDay = GetClockNormalizedDay();
			_clockView.RenderArrow(_gameTime.Hour, _gameTime.Minute);
			_lightingView.Render(normalizedDay, _config);
			RenderText();
		}

		private float GetClockNormalizedDay()
		{
			// Minutes since midnight divided by minutes per day: 18:30 gives 1110 / 1440 ≈ 0.77.
			// Repeat wraps any value at or past 1440 back into the 0–1 range.
			return Mathf.Repeat(_gameTime.Hour * 60f + _gameTime.Minute, MinutesPerDay) / MinutesPerDay;
		}

		private void RenderText()
		{
			_clockView.RenderText(_gameTime.CurrentDay);
		}
	}
}
