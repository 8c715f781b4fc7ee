/*
 * One serialized dialogue line, holding the side that speaks, its text and an optional portrait
 * sprite for that line.
 */
using System;
using UnityEngine;

namespace Domain
{
    [Serializable]
    public sealed class DialogueLine
    {
        [SerializeField]
        private DialoguePortraitSide _speakerSide;

        [TextArea]
        [SerializeField]
        private string _text;

        [Header("Optional Override")]
        [SerializeField]
        private Sprite _portraitOverride;

        public DialoguePortraitSide SpeakerSide => _speakerSide;
        public string Text => _text;
        public Sprite PortraitOverride => _portraitOverride;
        /// <summary>
        /// True only when a sprite was assigned; the comparison uses Unity's overloaded null check,
        /// so a destroyed sprite also counts as absent.
        /// </summary>
        public bool HasPortraitOverride => _portraitOverride != null;
    }
}
