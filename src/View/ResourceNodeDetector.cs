using UnityEngine;

namespace View
{
    /// <summary>
    /// Finds the nearest resource node within the radius; a node on cooldown has its collider off.
    /// </summary>
    public sealed class ResourceNodeDetector : NearestViewDetector<ResourceNodeView>
    {
        public ResourceNodeDetector(Transform player, float radius, LayerMask mask) : base(player, radius, mask)
        {
        }
    }
}
