/*
 * Asset naming a dialogue speaker and holding its portrait sprite; sequences reference one
 * character per side.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "DialogueCharacter", menuName = "Game/Dialogue/Dialogue Character")]
    public sealed class DialogueCharacterDefinition : ScriptableObject
    {
        [SerializeField]
        private string _displayName;

        [SerializeField]
        private Sprite _portrait;

        public string DisplayName => _displayName;
        public Sprite Portrait => _portrait;
    }
}
