/*
 * Turns a trigger collider into an interaction zone. It tracks which player-layer colliders are
 * inside, raises PlayerEntered when the first one enters and PlayerExited when the last one
 * leaves, and shows the optional hint in between.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace View
{
	public sealed class CraftingStationView : MonoBehaviour
	{
		[Header("Interaction Zone")]
		[SerializeField] private Collider _interactionCollider;
		[SerializeField] private LayerMask _playerLayerMask;

		[Header("Hint Optional")]
		[SerializeField] private InteractionHintView _hintRoot;

		/// <summary>
		/// A set, so a collider reported entering twice counts once. A player with several
		/// colliders keeps the zone occupied until all of them have left.
		/// </summary>
		private readonly HashSet<Collider> _playerColliders = new();

		public event Action<CraftingStationView> PlayerEntered;
		public event Action<CraftingStationView> PlayerExited;

		public bool HasPlayerInside => _playerColliders.Count > 0;

		private void Awake()
		{
			if (_interactionCollider == null)
			{
				_interactionCollider = GetComponent<Collider>();
			}

			if (_interactionCollider != null)
			{
				// Forced to be a trigger so the zone reacts through OnTriggerEnter/Exit and does
				// not block movement.
				_interactionCollider.isTrigger = true;
			}

			SetHintVisible(false);
		}

		private void OnTriggerEnter(Collider other)
		{
			if (!IsPlayer(other))
			{
				return;
			}

			bool wasEmpty = _playerColliders.Count == 0;

			_playerColliders.Add(other);

			if (!wasEmpty)
			{
				return;
			}

			SetHintVisible(true);
			PlayerEntered?.Invoke(this);
		}

		private void OnTriggerExit(Collider other)
		{
			if (!IsPlayer(other))
			{
				return;
			}

			_playerColliders.Remove(other);

			if (_playerColliders.Count > 0)
			{
				return;
			}

			SetHintVisible(false);
			PlayerExited?.Invoke(this);
		}

		private bool IsPlayer(Collider other)
		{
			// Layer 8 gives 1 << 8 = 256. The collider counts as a player when that bit is set in
			// _playerLayerMask.
			int otherLayerMask = 1 << other.gameObject.layer;
			return (_playerLayerMask.value & otherLayerMask) != 0;
		}

		private void SetHintVisible(bool isVisible)
		{
			if (_hintRoot == null)
			{
				return;
			}

			if (isVisible)
			{
				_hintRoot.Show();
			}
			else
			{
				_hintRoot.Hide();
			}
		}
	}
}
