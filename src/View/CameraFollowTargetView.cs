/*
 * Exposes this object's current world position as the camera follow target.
 */
using Model;
using UnityEngine;

namespace View
{
	public sealed class CameraFollowTargetView : MonoBehaviour, ICameraFollowTarget
	{
		public Vector3 Position => transform.position;
	}
}
