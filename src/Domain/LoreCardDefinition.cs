/*
 * Asset for a lore card, with a title, multi-line text edited through a TextArea, and a decoration
 * prefab reference.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "LoreCard", menuName = "Game/Reward/Lore Card")]
    public sealed class LoreCardDefinition : ScriptableObject
    {
        [SerializeField]
        private string _title;

        [TextArea]
        [SerializeField]
        private string _text;

        [Header("Decoration")]
        [SerializeField]
        private GameObject _decorationPrefab;

        public string Title => _title;
        public string Text => _text;
        public GameObject DecorationPrefab => _decorationPrefab;
    }
}
