/*
 * Throws while the enemy's target stays within throwRange, on a countdown that is reset to
 * throwInterval after each throw; losing the target or the range sends the enemy back to patrol
 * before any throw in that frame.
 */
using UnityEngine;

public class RangedState : IEnemyState
{
    private Enemy enemy;

    /// <summary>
    /// The first throw comes at once, then one every throwInterval seconds.
    /// </summary>
    private float throwTimer;
    private float throwInterval = 1f;

    public void Enter(Enemy enemy)
    {
        this.enemy = enemy;
    }

    public void Execute()
    {
        // 目标离开或超出范围，继续巡逻
        if (enemy.Target == null || !enemy.InThrowRange)
        {
            enemy.ChangeState(new PatrolState());
            return;
        }

        throwTimer -= Time.deltaTime;
        if (throwTimer <= 0)
        {
            throwTimer = throwInterval;
            enemy.ThrowProjectile();
        }
    }

    public void Exit()
    {

    }

    public void OnTriggerEnter(Collider2D other)
    {

    }
}
