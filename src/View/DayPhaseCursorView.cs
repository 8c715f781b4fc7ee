/*
 * Swaps the mouse cursor between a day texture and a night texture, following the phase reported
 * by the injected game time. It applies the current phase in Start and then reacts to
 * PhaseChanged. On destroy it unsubscribes and restores the default cursor.
 */
using Model;
using UnityEngine;
using Zenject;

namespace View
{
	public sealed class DayPhaseCursorView : MonoBehaviour
	{
		[Header("Cursor Textures")]
		[SerializeField] private Texture2D _dayCursor;
		[SerializeField] private Texture2D _nightCursor;

		[Header("Hotspots")]
		[SerializeField] private Vector2 _dayHotspot = Vector2.zero;
		[SerializeField] private Vector2 _nightHotspot = Vector2.zero;

		[Header("Settings")]
		[SerializeField] private CursorMode _cursorMode = CursorMode.Auto;

		private IReadOnlyGameTime _gameTime;
		/// <summary>
		/// Guards against subscribing twice. It also lets Unsubscribe skip when Start never
		/// subscribed, for example when no game time was injected.
		/// </summary>
		private bool _subscribed;

		[Inject]
		public void Construct(IReadOnlyGameTime gameTime)
		{
			_gameTime = gameTime;
		}

		/// <summary>
		/// Runs after Construct has injected the game time. Without game time, the cursor is left
		/// untouched.
		/// </summary>
		private void Start()
		{
			if (_gameTime == null)
			{
				return;
			}

			Subscribe();
			ApplyCursor(_gameTime.Phase);
		}

		private void OnDestroy()
		{
			Unsubscribe();
			Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
		}

		private void Subscribe()
		{
			if (_subscribed)
			{
				return;
			}

			_gameTime.PhaseChanged += OnPhaseChanged;
			_subscribed = true;
		}

		private void Unsubscribe()
		{
			if (!_subscribed || _gameTime == null)
			{
				return;
			}

			_gameTime.PhaseChanged -= OnPhaseChanged;
			_subscribed = false;
		}

		private void OnPhaseChanged(DayPhase phase)
		{
			ApplyCursor(phase);
		}

		private void ApplyCursor(DayPhase phase)
		{
			// Phases other than Day and Night leave the current cursor as it is.
			switch (phase)
			{
				case DayPhase.Day:
				SetCursor(_dayCursor, _dayHotspot);
				break;

				case DayPhase.Night:
				SetCursor(_nightCursor, _nightHotspot);
				break;
			}
		}

		private void SetCursor(Texture2D cursorTexture, Vector2 hotspot)
		{
			// A missing texture resets to the system default cursor instead of keeping the
			// previous phase's cursor.
			if (cursorTexture == null)
			{
				Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
				return;
			}

			Cursor.SetCursor(cursorTexture, hotspot, _cursorMode);
		}
	}
}
