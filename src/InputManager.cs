/*
 * Singleton that creates two input control sets, then enables or disables both with the component.
 * A duplicate destroys itself and returns before creating any controls, so only the first instance
 * owns them.
 */
using UnityEngine;

public class InputManager : MonoBehaviour
{
    public static InputManager instance;
    public InputControls controls;
    public InputControls UIcontrols;

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
            return;
        }

        controls = new InputControls();
        UIcontrols = new InputControls();
    }

    private void OnEnable()
    {
        controls.Enable();
        UIcontrols.Enable();
    }

    private void OnDisable()
    {
        controls.Disable();
        UIcontrols.Disable();
    }
}
