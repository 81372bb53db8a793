/*
 * Counts scaled frame time from zero and, once the 2-second idleDuration has passed, hands the
 * enemy a new PatrolState; triggers and exit do nothing.
 */
using UnityEngine;

public class IdleState : IEnemyState
{
    private Enemy enemy;

    private float idleTimer;
    private float idleDuration = 2f;

    public void Enter(Enemy enemy)
    {
        this.enemy = enemy;
    }

    public void Execute()
    {
        idleTimer += Time.deltaTime;

        // 休息结束，继续巡逻
        if (idleTimer >= idleDuration)
        {
            enemy.ChangeState(new PatrolState());
        }
    }

    public void Exit()
    {

    }

    public void OnTriggerEnter(Collider2D other)
    {

    }
}
