using System.Collections.Generic;
using View;

namespace Model
{
    /// <summary>
    /// The scene's resource node views; null entries are kept, and callers skip them.
    /// </summary>
    public sealed class ResourceNodeRegistry
    {
        public IReadOnlyList<ResourceNodeView> Nodes { get; }

        public ResourceNodeRegistry(ResourceNodeView[] nodes)
        {
            Nodes = nodes ?? System.Array.Empty<ResourceNodeView>();
        }
    }
}
