/*
 * Enemy target giving its position, whether it is alive, an attack point that depends on the
 * attacker's position, and integer damage intake.
 */
using UnityEngine;

namespace Model
{
    public interface IEnemyAttackTarget
    {
        Vector3 Position { get; }
        bool IsAlive { get; }

        Vector3 GetAttackPosition(Vector3 attackerPosition);
        void ReceiveEnemyDamage(int amount);
    }
}
