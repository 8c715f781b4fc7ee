/*
 * Anything a camera can follow, exposing only its world position.
 */
using UnityEngine;

namespace Model
{
    public interface ICameraFollowTarget
    {
        Vector3 Position { get; }
    }
}
