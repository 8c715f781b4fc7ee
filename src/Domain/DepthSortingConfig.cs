/*
 * Asset with two sorting-order settings: a precision factor that Min keeps at one or more, and a
 * base order offset.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "DepthSortingConfig", menuName = "Game/Rendering/Depth Sorting Config")]
    public sealed class DepthSortingConfig : ScriptableObject
    {
        [SerializeField]
        [Min(1)]
        private int _precision = 10;

        [SerializeField]
        private int _baseOrder;

        public int Precision => _precision;
        public int BaseOrder => _baseOrder;
    }
}
