// Stand-in for UnityEngine's Camera (perspective projection from its transform), written from the calls in src/.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        /// <summary>The enabled camera on an active object tagged "MainCamera", else the first enabled camera.</summary>
        public static Camera main
        {
            get
            {
                var cameras = Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
                return Array.Find(cameras, c => c.gameObject.tag == "MainCamera") ?? (cameras.Length > 0 ? cameras[0] : null);
            }
        }

        private float Focal => pixelHeight * 0.5f / MathF.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float f = Focal / (Math.Abs(local.z) < 1e-6f ? 1e-6f : local.z);
            return new Vector3(pixelWidth * 0.5f + local.x * f, pixelHeight * 0.5f + local.y * f, local.z);
        }

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var local = new Vector3(pos.x - pixelWidth * 0.5f, pos.y - pixelHeight * 0.5f, Focal);
            return new Ray(transform.position, transform.rotation * local);
        }

        protected internal override string ScreenContent() => "camera at " + transform.position;
    }
}
