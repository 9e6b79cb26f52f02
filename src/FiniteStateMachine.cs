/// <summary>
/// Holds one enemy's current state. Initialize must come first, because ChangeState calls Exit on
/// the current state before it enters the new one.
/// </summary>
public class FiniteStateMachine
{
    public State currentState;

    public void Initialize(State startingState)
    {
        currentState = startingState;
        currentState.Enter();
    }

    public void ChangeState(State newState)
    {
        currentState.Exit();
        currentState = newState;
        currentState.Enter();
    }
}
