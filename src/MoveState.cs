/*
 * Enemy patrol state. On entry it picks the patrol point at pointIndex, and each physics step
 * steers the nav agent toward it. Each logic step switches to chase once a target is set, or to
 * idle within 2 units of the point.
 */
using UnityEngine;

public class MoveState : State
{
    Enemy enemy;
    string animationBoolName;
    public MoveState(FiniteStateMachine stateMachine, Enemy enemy, string animationBoolName) : base(stateMachine, enemy, animationBoolName)
    {
        this.enemy = enemy;
        this.animationBoolName = animationBoolName;
    }

    public override void Enter()
    {
        base.Enter();

        enemy.currentPoint = enemy.pointsPos[enemy.pointIndex];
    }

    public override void Exit()
    {
        base.Exit();

        // The Vector2 converts with z set to 0, so both horizontal components are cleared and only
        // vertical velocity is kept.
        enemy.rb.velocity = new Vector2(0, enemy.rb.velocity.y);
    }

    public override void LogicUpdate()
    {
        base.LogicUpdate();

        if(enemy.target != null)
        {
            enemy.StateMachine.ChangeState(enemy.chaseState);
        }
        if(Vector3.Distance(enemy.transform.position, enemy.currentPoint.position) <= 2)
        {
            enemy.StateMachine.ChangeState(enemy.idleState);
        }
    }

    public override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        // The destination uses the enemy's own height, so only the point's horizontal position
        // matters.
        enemy.Agent.SetDestination(new Vector3(enemy.currentPoint.transform.position.x, enemy.transform.position.y, enemy.currentPoint.transform.position.z));
    }
}
