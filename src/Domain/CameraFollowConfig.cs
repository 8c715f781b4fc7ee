/*
 * Inspector-created asset holding a single camera-follow smoothing time, kept at zero or above by
 * the Min attribute.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "CameraFollowConfig", menuName = "Game/Camera/Follow Config")]
    public sealed class CameraFollowConfig : ScriptableObject
    {
        [SerializeField]
        [Min(0f)]
        private float _smoothTime = 0.15f;

        public float SmoothTime => _smoothTime;
    }
}
