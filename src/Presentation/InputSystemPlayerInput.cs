/*
 * Wraps one InputSystem_Actions instance and exposes its Player action map as values polled each
 * frame for movement, interaction, eating, attacking and quick-slot choice. Enable and Disable
 * switch only the Player map on and off, and Dispose releases the whole action instance once the
 * input is no longer needed.
 */
using System;
using Model;
using UnityEngine;

namespace Presentation
{
    public sealed class InputSystemPlayerInput :
        IPlayerMoveInput,
        IPlayerInput,
        IDisposable,
        IPlayerInteractInput,
        IPlayerInventoryInput,
        IPlayerCombatInput
    {
        /// <summary>
        /// The single action instance read by every property; it is created once in the constructor
        /// and never replaced.
        /// </summary>
        private readonly InputSystem_Actions _actions;

        public InputSystemPlayerInput()
        {
            _actions = new InputSystem_Actions();
        }

        public Vector2 Move => _actions.Player.Move.ReadValue<Vector2>();

        public bool InteractPressed => _actions.Player.Interact.WasPressedThisFrame();

        public bool EatPressed => _actions.Player.Eat.WasPressedThisFrame();

        public bool AttackPressed => _actions.Player.Attack.WasPressedThisFrame();

        /// <summary>
        /// Returns a zero-based slot index for QuickSlot1 to QuickSlot5, or -1 when none was
        /// pressed this frame. Checks run in slot order, so if several keys go down in the same
        /// frame the lowest one wins; for example, slots 2 and 4 pressed together give 1.
        /// </summary>
        public int QuickSlotPressedIndex
        {
            get
            {
                if (_actions.Player.QuickSlot1.WasPressedThisFrame())
                {
                    return 0;
                }

                if (_actions.Player.QuickSlot2.WasPressedThisFrame())
                {
                    return 1;
                }

                if (_actions.Player.QuickSlot3.WasPressedThisFrame())
                {
                    return 2;
                }

                if (_actions.Player.QuickSlot4.WasPressedThisFrame())
                {
                    return 3;
                }

                if (_actions.Player.QuickSlot5.WasPressedThisFrame())
                {
                    return 4;
                }

                return -1;
            }
        }

        public void Enable()
        {
            _actions.Player.Enable();
        }

        public void Disable()
        {
            _actions.Player.Disable();
        }

        public void Dispose()
        {
            _actions.Dispose();
        }
    }
}
