/*
 * Player input that adds a two-dimensional movement vector.
 */
using UnityEngine;

namespace Model
{
    public interface IPlayerMoveInput : IPlayerInput
    {
        Vector2 Move { get; }
    }
}
