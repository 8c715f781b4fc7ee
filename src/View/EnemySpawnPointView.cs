/*
 * Marks an enemy spawn spot in the scene and exposes its current world position.
 */
using UnityEngine;

namespace View
{
	public sealed class EnemySpawnPointView : MonoBehaviour
	{
		public Vector3 Position => transform.position;
	}
}
