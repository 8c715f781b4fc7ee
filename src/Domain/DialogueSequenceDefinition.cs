/*
 * Asset for one conversation, with a character for the left and right sides and an ordered array
 * of lines, each naming which side speaks.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "DialogueSequence", menuName = "Game/Dialogue/Dialogue Sequence")]
    public sealed class DialogueSequenceDefinition : ScriptableObject
    {
        [Header("Characters")]
        [SerializeField]
        private DialogueCharacterDefinition _leftCharacter;

        [SerializeField]
        private DialogueCharacterDefinition _rightCharacter;

        [Header("Lines")]
        [SerializeField]
        private DialogueLine[] _lines;

        public DialogueCharacterDefinition LeftCharacter => _leftCharacter;
        public DialogueCharacterDefinition RightCharacter => _rightCharacter;
        /// <summary>
        /// Returns the serialized array itself, with no empty fallback, unlike recipe ingredients.
        /// </summary>
        public IReadOnlyList<DialogueLine> Lines => _lines;
    }
}
