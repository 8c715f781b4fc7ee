/*
 * Plays a dialogue sequence one line at a time. Play shows the first line, each continue click
 * advances the index, and passing the last line hides the view and invokes the completion
 * callback.
 */
using System;
using Domain;
using View;
using Zenject;

namespace Presentation
{
    public sealed class DialoguePresenter : IDialoguePlayer, IInitializable, IDisposable
    {
        private readonly DialogueView _view;

        private DialogueSequenceDefinition _currentSequence;
        private Action _completed;
        private int _lineIndex;

        public DialoguePresenter(DialogueView view)
        {
            _view = view;
        }

        public void Initialize()
        {
            _view.ContinueClicked += OnContinueClicked;
            _view.Hide();
        }

        public void Dispose()
        {
            _view.ContinueClicked -= OnContinueClicked;
        }

        /// <summary>
        /// Calling Play mid-sequence replaces the sequence and drops the previous callback without
        /// invoking it.
        /// </summary>
        public void Play(DialogueSequenceDefinition sequence, Action completed)
        {
            _currentSequence = sequence;
            _completed = completed;
            _lineIndex = 0;

            // A null or empty sequence completes at once, so the callback still runs.
            if (_currentSequence == null || _currentSequence.Lines == null || _currentSequence.Lines.Count == 0)
            {
                Complete();
                return;
            }

            RenderCurrentLine();
        }

        private void OnContinueClicked()
        {
            // Clicks with no active sequence, e.g. after completion, are ignored.
            if (_currentSequence == null)
            {
                return;
            }

            _lineIndex++;

            if (_lineIndex >= _currentSequence.Lines.Count)
            {
                Complete();
                return;
            }

            RenderCurrentLine();
        }

        private void RenderCurrentLine()
        {
            var line = _currentSequence.Lines[_lineIndex];
            _view.Render(_currentSequence, line);
        }

        private void Complete()
        {
            _view.Hide();

            // State is reset before the callback runs, so a callback that starts another Play
            // keeps that new sequence instead of having it cleared afterward.
            var completed = _completed;
            _currentSequence = null;
            _completed = null;
            _lineIndex = 0;

            completed?.Invoke();
        }
    }
}
