/*
 * Exposes a sort point and applies a sorting order given from outside. The order goes to the
 * object's SortingGroup or, when there is none, to every cached SpriteRenderer.
 */
using Model;
using UnityEngine;
using UnityEngine.Rendering;

namespace View
{
	public sealed class DepthSortableView : MonoBehaviour, IDepthSortable
	{
		[Header("Sort Point")]
		[SerializeField] private Transform _sortPoint;

		[Header("Renderers")]
		[SerializeField] private SortingGroup _sortingGroup;
		[SerializeField] private SpriteRenderer[] _spriteRenderers;

		[Header("Order")]
		[SerializeField] private int _orderOffset;

		/// <summary>
		/// Falls back to the object's own position when no sort point is set.
		/// </summary>
		public Vector3 SortPosition
		{
			get
			{
				if (_sortPoint != null)
				{
					return _sortPoint.position;
				}

				return transform.position;
			}
		}

		public int OrderOffset => _orderOffset;

		private void Awake()
		{
			CacheRenderers();
		}

		/// <summary>
		/// Also runs in the editor whenever values change, so the inspector fields show the group
		/// or renderers found automatically.
		/// </summary>
		private void OnValidate()
		{
			CacheRenderers();
		}

		public void SetSortingOrder(int order)
		{
			// The offset shifts this object relative to others given the same base order: order 10
			// with offset -2 gives 8.
			int finalOrder = order + _orderOffset;

			if (_sortingGroup != null)
			{
				_sortingGroup.sortingOrder = finalOrder;
				return;
			}

			if (_spriteRenderers == null || _spriteRenderers.Length == 0)
			{
				return;
			}

			for (int i = 0; i < _spriteRenderers.Length; i++)
			{
				if (_spriteRenderers[i] != null)
				{
					_spriteRenderers[i].sortingOrder = finalOrder;
				}
			}
		}

		private void CacheRenderers()
		{
			// Child renderers are searched only when there is no SortingGroup and none were
			// assigned in the inspector.
			if (_sortingGroup == null)
			{
				_sortingGroup = GetComponent<SortingGroup>();
			}

			if (_sortingGroup != null)
			{
				return;
			}

			if (_spriteRenderers == null || _spriteRenderers.Length == 0)
			{
				_spriteRenderers = GetComponentsInChildren<SpriteRenderer>();
			}
		}
	}
}
