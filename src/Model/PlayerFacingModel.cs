using UnityEngine;

namespace Model
{
    /// <summary>
    /// The direction the player last moved in; zero until the first move.
    /// </summary>
    public sealed class PlayerFacingModel
    {
        public Vector3 Direction { get; private set; }

        public void SetDirection(Vector3 direction)
        {
            Direction = direction;
        }
    }
}
