using UnityEngine;

/// <summary>
/// Waits at the patrol point for the enemy's idle time, then moves on to the next point. It hands
/// over to chase when there is a target.
/// </summary>
public class IdleState : State
{
    public IdleState(FiniteStateMachine stateMachine, Enemy enemy, string animationBoolName) : base(stateMachine, enemy, animationBoolName)
    {
    }

    public override void LogicUpdate()
    {
        base.LogicUpdate();

        if (Enemy.target != null)
        {
            StateMachine.ChangeState(Enemy.chaseState);
        }
        else if (Time.time >= StartTime + Enemy.idleTime)
        {
            Enemy.pointIndex = (Enemy.pointIndex + 1) % Enemy.pointsPos.Count;
            StateMachine.ChangeState(Enemy.moveState);
        }
    }
}
