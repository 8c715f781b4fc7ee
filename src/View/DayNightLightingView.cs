using UnityEngine;
using Axis = Config.DirectionalLightRotationAxis;

namespace View
{
    /// <summary>
    /// Turns the directional light one full turn per game day about the config's axis. The rotation
    /// it has in the scene is its pose at 00:00 (normalizedDay 0): pointing straight up for the X axis,
    /// so it shines from above from 06:00 to 18:00, straight down at noon.
    /// </summary>
    public sealed class DayNightLightingView : MonoBehaviour
    {
        [SerializeField] private Transform _lightTransform;

        private Quaternion _startRotation;

        private void Awake()
        {
            if (_lightTransform == null)
                _lightTransform = transform;
            _startRotation = _lightTransform.localRotation;
        }

        public void Render(float normalizedDay, Config.DayNightCycleConfig config)
        {
            Vector3 axis = config.LightRotationAxis switch
            {
                Axis.Y => Vector3.up,
                Axis.Z => Vector3.forward,
                _ => Vector3.right,
            };
            _lightTransform.localRotation = _startRotation * Quaternion.AngleAxis(normalizedDay * 360f, axis);
        }
    }
}
