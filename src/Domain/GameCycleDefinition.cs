/*
 * Serializable data record for one game cycle, holding an id, the cycle type and day phase, how
 * many enemies to spawn, whether killing every enemy grants a reward, an optional opening dialogue
 * and the lore cards given as a reward. Values are set in the inspector and exposed read-only.
 */
using System;
using System.Collections.Generic;
using Model;
using UnityEngine;

namespace Domain
{
    [Serializable]
    public sealed class GameCycleDefinition
    {
        [SerializeField] private string _id;

        [Header("Cycle")]
        [SerializeField] private GameCycleType _type;
        [SerializeField] private DayPhase _phase;

        [Header("Enemies")]
        [SerializeField, Min(0)] private int _enemyCount;
        [SerializeField] private bool _rewardIfAllEnemiesKilled;

        [Header("Dialogue")]
        [SerializeField] private DialogueSequenceDefinition _startDialogue;

        [Header("Reward Cards")]
        [SerializeField] private LoreCardDefinition[] _rewardCards;

        public string Id => _id;
        public GameCycleType Type => _type;
        public DayPhase Phase => _phase;
        
        public int EnemyCount => _enemyCount;
        public bool RewardIfAllEnemiesKilled => _rewardIfAllEnemiesKilled;

        public DialogueSequenceDefinition StartDialogue => _startDialogue;
        public IReadOnlyList<LoreCardDefinition> RewardCards => _rewardCards;
        /// <summary>
        /// True whenever a start dialogue asset is assigned, so a cycle with no dialogue can skip
        /// that step.
        /// </summary>
        public bool HasDialogue => _startDialogue != null;
        /// <summary>
        /// A count of zero gives false, and Min(0) keeps the inspector from storing negatives, so
        /// only a positive count means enemies.
        /// </summary>
        public bool HasEnemies => _enemyCount > 0;
    }
}
