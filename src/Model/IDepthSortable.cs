/*
 * Object sorted by a position plus an order offset, which receives its computed sorting order.
 */
using UnityEngine;

namespace Model
{
    public interface IDepthSortable
    {
        Vector3 SortPosition { get; }
        int OrderOffset { get; }

        void SetSortingOrder(int order);
    }
}
