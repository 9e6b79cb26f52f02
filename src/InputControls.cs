/*
 * Gathers the eight named actions under Main so that Enable and Disable switch them all together.
 * All builds a new array on every read, and each action's name is what InputAction.Set matches.
 */
using UnityEngine.InputSystem;

public class InputControls
{
    public MainActions Main = new MainActions();

    public class MainActions
    {
        public InputAction Move = new InputAction("Move"), Rotate = new InputAction("Rotate"), Jump = new InputAction("Jump"),
            Crouch = new InputAction("Crouch"), Aim = new InputAction("Aim"), Shoot = new InputAction("Shoot"),
            Reload = new InputAction("Reload"), TakeWeapon = new InputAction("TakeWeapon");

        public InputAction[] All => new[] { Move, Rotate, Jump, Crouch, Aim, Shoot, Reload, TakeWeapon };
    }

    public void Enable()
    {
        foreach (InputAction action in Main.All) action.Enable();
    }

    public void Disable()
    {
        foreach (InputAction action in Main.All) action.Disable();
    }
}
