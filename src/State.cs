/*
 * Base state for the enemy state machine. Enter turns on this state's animator bool and records
 * the entry time, and Exit turns the bool off. The two update hooks do nothing until subclasses
 * override them.
 */
using UnityEngine;

public class State
{
    protected FiniteStateMachine StateMachine;
    protected Enemy Enemy;
    protected string AnimationBoolName;

    protected float StartTime;

    public State(FiniteStateMachine stateMachine, Enemy enemy, string animationBoolName)
    {
        this.StateMachine = stateMachine;
        this.Enemy = enemy;
        this.AnimationBoolName = animationBoolName;
    }

    public virtual void Enter()
    {
        Enemy.animator.SetBool(AnimationBoolName, true);

        StartTime = Time.time;
    }

    public virtual void Exit()
    {
        Enemy.animator.SetBool(AnimationBoolName, false);
    }

    public virtual void LogicUpdate()
    {
        
    }

    public virtual void PhysicsUpdate()
    {
        
    }
}
