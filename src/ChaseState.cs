using UnityEngine;

/// <summary>
/// Walks the agent to the target and hits it within reach, at most once per attack interval. It
/// hands back to move when the target is lost.
/// </summary>
public class ChaseState : State
{
    private float nextAttackTime;

    public ChaseState(FiniteStateMachine stateMachine, Enemy enemy, string animationBoolName) : base(stateMachine, enemy, animationBoolName)
    {
    }

    public override void LogicUpdate()
    {
        base.LogicUpdate();

        if (Enemy.target == null)
        {
            StateMachine.ChangeState(Enemy.moveState);
            return;
        }
        // The reach is 2 units, as the arrival radius of MoveState.
        if (Vector3.Distance(Enemy.transform.position, Enemy.target.position) <= 2 && Time.time >= nextAttackTime)
        {
            nextAttackTime = Time.time + Enemy.attackInterval;
            Enemy.target.GetComponent<Player>().TakeDamage(Enemy.damage);
        }
    }

    public override void PhysicsUpdate()
    {
        base.PhysicsUpdate();

        Enemy.Agent.SetDestination(Enemy.target.position);
    }
}
