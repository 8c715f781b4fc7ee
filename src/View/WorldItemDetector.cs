using UnityEngine;

namespace View
{
    /// <summary>
    /// Finds the nearest active world item within the pickup radius.
    /// </summary>
    public sealed class WorldItemDetector : NearestViewDetector<WorldItemView>
    {
        public WorldItemDetector(Transform player, float radius, LayerMask mask) : base(player, radius, mask)
        {
        }
    }
}
