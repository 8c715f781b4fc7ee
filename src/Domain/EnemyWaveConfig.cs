/*
 * Asset that maps a phase index to an enemy count, with a default ten-entry table that can be
 * edited in the inspector.
 */
using UnityEngine;

namespace Domain
{
    [CreateAssetMenu(fileName = "EnemyWaveConfig", menuName = "Game/Enemy/Enemy Wave Config")]
    public sealed class EnemyWaveConfig : ScriptableObject
    {
        [SerializeField]
        private int[] _enemyCountByPhase =  {
            0,   // Phase 0
            0,   // Phase 1
            1,   // Phase 2
            2,   // Phase 3
            0,   // Phase 4
            0,   // Phase 5
            4,   // Phase 6
            0,   // Phase 7
            0,   // Phase 8
            6    // Phase 9
        };

        /// <summary>
        /// A missing or empty table gives 0 and negative entries become 0. Indices clamp to the
        /// ends, so with the default table phase -1 reads entry 0 and phase 12 reads entry 9,
        /// giving 6.
        /// </summary>
        public int GetEnemyCount(int phaseIndex)
        {
            if (_enemyCountByPhase == null || _enemyCountByPhase.Length == 0)
                return 0;

            int index = Mathf.Clamp(
                phaseIndex,
                0,
                _enemyCountByPhase.Length - 1
            );

            return Mathf.Max(0, _enemyCountByPhase[index]);
        }
    }
}
