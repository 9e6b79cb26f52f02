/*
 * Runs one enemy through a state machine. Awake finds the animator, body and agent and builds the
 * move, idle and chase states, and Start enters move. Update picks the target and then runs the
 * current state's logic, while FixedUpdate runs its physics step; the states switch among
 * themselves through StateMachine.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;

public class Enemy : MonoBehaviour
{
    public Animator animator;
    public Rigidbody rb;
    public NavMeshAgent Agent;

    public FiniteStateMachine StateMachine;
    public MoveState moveState;
    public IdleState idleState;
    public ChaseState chaseState;

    /// <summary>
    /// Filled by TakePoints in its Awake.
    /// </summary>
    public List<Transform> pointsPos = new List<Transform>();
    public int pointIndex;
    public Transform currentPoint;
    public Transform target;

    public float detectionRange = 10f;
    public float idleTime = 2f;
    public int damage = 25;
    public float attackInterval = 1f;

    private void Awake()
    {
        animator = GetComponentInChildren<Animator>();
        rb = GetComponent<Rigidbody>();
        Agent = GetComponent<NavMeshAgent>();

        StateMachine = new FiniteStateMachine();
        moveState = new MoveState(StateMachine, this, "move");
        idleState = new IdleState(StateMachine, this, "idle");
        chaseState = new ChaseState(StateMachine, this, "chase");
    }

    private void Start()
    {
        StateMachine.Initialize(moveState);
    }

    private void Update()
    {
        // The player is the object marked with CheckPlayer.
        CheckPlayer player = FindObjectOfType<CheckPlayer>();
        // The player is the target only within detectionRange: at 10 units it is kept, and at 10.1
        // it is dropped, which sends chase back to move.
        target = player != null && Vector3.Distance(transform.position, player.transform.position) <= detectionRange ? player.transform : null;

        // currentState is first set in Start, so this needs Start to have run before.
        StateMachine.currentState.LogicUpdate();
    }

    private void FixedUpdate()
    {
        StateMachine.currentState.PhysicsUpdate();
    }
}
