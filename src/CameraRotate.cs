/*
 * Mouse-look: vertical input pitches this camera, and horizontal input turns the Player-tagged
 * body around its up axis, with the cursor locked at start.
 */
using UnityEngine;

public class CameraRotate : MonoBehaviour
{
    private float xRotation;
    public float mouseSensitivity = 100f;
    public Transform playerBody;

    private void Start()
    {
        playerBody = GameObject.FindGameObjectWithTag("Player").transform;
        Cursor.lockState = CursorLockMode.Locked;
    }

    private void Update()
    {
        Vector2 mouseDelta = InputManager.instance.controls.Main.Rotate.ReadValue<Vector2>() * mouseSensitivity;
        // The vertical delta is subtracted, so pushing the mouse up tilts the view up.
        xRotation -= mouseDelta.y;
        // Clamping to plus or minus 90 degrees stops the view flipping over the top.
        xRotation = Mathf.Clamp(xRotation, -90f, 90f);
        transform.localRotation = Quaternion.Euler(xRotation, 0f, 0f);
        playerBody.Rotate(Vector3.up * mouseDelta.x);
    }

    private void OnDrawGizmos()
    {
        
    }
}
