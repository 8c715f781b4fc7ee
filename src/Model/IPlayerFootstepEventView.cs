/*
 * View that raises FootstepRequested, which carries no arguments.
 */
using System;

namespace Model
{
    public interface IPlayerFootstepEventView
    {
        event Action FootstepRequested;
    }
}
