/*
 * View that applies a displacement, faces a direction and shows whether it is moving.
 */
using UnityEngine;

namespace Model
{
    public interface IPlayerMovementView
    {
        void Move(Vector3 displacement);
        void SetFacing(Vector3 moveDirection);
        void SetMoving(bool isMoving);
    }
}
