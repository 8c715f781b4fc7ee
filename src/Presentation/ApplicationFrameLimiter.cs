/*
 * Turns off vsync on Awake so Application.targetFrameRate caps the game at the serialized rate.
 */
using UnityEngine;

namespace Presentation
{
	public sealed class ApplicationFrameLimiter : MonoBehaviour
	{
		[SerializeField] private int _targetFrameRate = 60;

		private void Awake()
		{
			QualitySettings.vSyncCount = 0;
			Application.targetFrameRate = _targetFrameRate;
		}
	}
}
