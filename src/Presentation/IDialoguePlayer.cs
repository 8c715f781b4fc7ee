/*
 * Plays a dialogue sequence and calls completed when it is done.
 */
using System;
using Domain;

namespace Presentation
{
    public interface IDialoguePlayer
    {
        void Play(DialogueSequenceDefinition sequence, Action completed);
    }
}
