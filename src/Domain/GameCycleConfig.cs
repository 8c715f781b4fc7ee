/*
 * Asset holding the list of game cycle definitions and the dominance difference used for the
 * ending, with bounds-checked lookup by index.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "GameCycleConfig", menuName = "Game/Cycle/Game Cycle Config")]
    public sealed class GameCycleConfig : ScriptableObject
    {
        [SerializeField]
        private GameCycleDefinition[] _cycles;

        [Header("Ending")]
        [SerializeField]
        [Min(0)]
        private int _dominanceDifference = 3;

        public int CycleCount => _cycles != null ? _cycles.Length : 0;
        public int DominanceDifference => _dominanceDifference;

        /// <summary>
        /// Returns null rather than throwing when the array is missing or the index lies outside 0
        /// to CycleCount - 1, so callers must check for null.
        /// </summary>
        public GameCycleDefinition GetCycle(int index)
        {
            if (_cycles == null)
                return null;

            if (index < 0 || index >= _cycles.Length)
                return null;

            return _cycles[index];
        }
    }
}
