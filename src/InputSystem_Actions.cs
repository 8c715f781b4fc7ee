/*
 * Builds a single input action map in code and exposes its actions through Player. PlayerActions
 * adds every action to the shared map in its constructor, so Enable and Disable switch them all
 * together, and disposing the outer object disposes the map.
 */
using System;
using UnityEngine.InputSystem;

/// <summary>
/// The player's input actions, written as plain code where Unity would generate this class from
/// the input actions asset. Player map: Move (WASD and arrow keys), Interact (E), Eat (F),
/// Attack (right mouse button), QuickSlot1-5 (keys 1-5).
/// </summary>
public sealed class InputSystem_Actions : IDisposable
{
    /// <summary>
    /// Owned here and handed to PlayerActions, which only adds actions to it. Dispose releases it.
    /// </summary>
    private readonly InputActionMap _playerMap = new InputActionMap("Player");

    public InputSystem_Actions()
    {
        Player = new PlayerActions(_playerMap);
    }

    public PlayerActions Player { get; }

    public void Dispose()
    {
        _playerMap.Dispose();
    }

    public sealed class PlayerActions
    {
        private readonly InputActionMap _map;

        public PlayerActions(InputActionMap map)
        {
            _map = map;

            // The action is created as a Value type, so Move reports a continuous 2D vector rather
            // than button presses.
            Move = map.AddAction("Move", InputActionType.Value);
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/w").With("Down", "<Keyboard>/s")
                .With("Left", "<Keyboard>/a").With("Right", "<Keyboard>/d");
            // This is a second composite on the same action, so both the arrow keys and WASD drive
            // Move.
            Move.AddCompositeBinding("2DVector")
                .With("Up", "<Keyboard>/upArrow").With("Down", "<Keyboard>/downArrow")
                .With("Left", "<Keyboard>/leftArrow").With("Right", "<Keyboard>/rightArrow");

            // Each button action gets a single binding path, passed directly to AddAction.
            Interact = map.AddAction("Interact", InputActionType.Button, "<Keyboard>/e");
            Eat = map.AddAction("Eat", InputActionType.Button, "<Keyboard>/f");
            Attack = map.AddAction("Attack", InputActionType.Button, "<Mouse>/rightButton");
            QuickSlot1 = map.AddAction("QuickSlot1", InputActionType.Button, "<Keyboard>/1");
            QuickSlot2 = map.AddAction("QuickSlot2", InputActionType.Button, "<Keyboard>/2");
            QuickSlot3 = map.AddAction("QuickSlot3", InputActionType.Button, "<Keyboard>/3");
            QuickSlot4 = map.AddAction("QuickSlot4", InputActionType.Button, "<Keyboard>/4");
            QuickSlot5 = map.AddAction("QuickSlot5", InputActionType.Button, "<Keyboard>/5");
        }

        public InputAction Move { get; }
        public InputAction Interact { get; }
        public InputAction Eat { get; }
        public InputAction Attack { get; }
        public InputAction QuickSlot1 { get; }
        public InputAction QuickSlot2 { get; }
        public InputAction QuickSlot3 { get; }
        public InputAction QuickSlot4 { get; }
        public InputAction QuickSlot5 { get; }

        /// <summary>
        /// Enables the whole map, which covers every action added in the constructor.
        /// </summary>
        public void Enable()
        {
            _map.Enable();
        }

        public void Disable()
        {
            _map.Disable();
        }
    }
}
