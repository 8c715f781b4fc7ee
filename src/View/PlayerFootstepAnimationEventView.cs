/*
 * Receives the Footstep animation event from a clip and re-raises it as FootstepRequested for
 * subscribers.
 */
using System;
using Model;
using UnityEngine;
namespace View
{
    public sealed class PlayerFootstepAnimationEventView : MonoBehaviour, IPlayerFootstepEventView
    {
        public event Action FootstepRequested;
        public void Footstep()
        {
            FootstepRequested?.Invoke();
        }
    }
}
