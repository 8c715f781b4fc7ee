using Domain;
using UnityEngine;

namespace View
{
    /// <summary>
    /// Places each chosen lore card's decoration at the next free point around the heart.
    /// </summary>
    public sealed class HeartDecorationView : MonoBehaviour
    {
        [SerializeField] private Transform[] _decorationPoints;

        private int _placedCount;

        /// <summary>
        /// A null card or a card without a prefab places nothing; once every point is used, further
        /// decorations go under this object.
        /// </summary>
        public void AddDecoration(LoreCardDefinition card)
        {
            if (card == null || card.DecorationPrefab == null)
                return;

            Transform parent = _placedCount < _decorationPoints.Length
                ? _decorationPoints[_placedCount]
                : transform;

            Instantiate(card.DecorationPrefab, parent);
            _placedCount++;
        }
    }
}
