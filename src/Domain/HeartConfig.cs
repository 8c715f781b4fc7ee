/*
 * Asset holding the heart's base maximum health, which defaults to 10 and is kept at one or more
 * by Min(1).
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "HeartConfig", menuName = "Game/Heart/Heart Config")]
    public sealed class HeartConfig : ScriptableObject
    {
        public int BaseMaxHealth => _baseMaxHealth;

        [SerializeField, Min(1)] private int _baseMaxHealth = 10;
    }
}
