/*
 * Base player input that can be enabled, disabled and disposed.
 */
using System;

namespace Model
{
    public interface IPlayerInput : IDisposable
    {
        void Enable();
        void Disable();
    }
}
