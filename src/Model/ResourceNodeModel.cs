namespace Model
{
    /// <summary>
    /// Harvest cooldown of one resource node.
    /// </summary>
    public sealed class ResourceNodeModel
    {
        public bool IsAvailable => _cooldownLeft <= 0f;

        private readonly float _cooldownSeconds;
        private float _cooldownLeft;

        public ResourceNodeModel(float cooldownSeconds)
        {
            _cooldownSeconds = cooldownSeconds;
        }

        public void StartCooldown()
        {
            _cooldownLeft = _cooldownSeconds;
        }

        /// <summary>
        /// True only in the tick that ends the cooldown.
        /// </summary>
        public bool Tick(float deltaTime)
        {
            if (IsAvailable)
            {
                return false;
            }

            _cooldownLeft -= deltaTime;
            return IsAvailable;
        }
    }
}
