/*
 * First-person movement on a CharacterController. Each frame it reads move input relative to the
 * body's facing, scales speed for crouch and aim, and shrinks the capsule while crouching. It also
 * applies gravity through a separately kept vertical velocity. Jump is driven by an input callback
 * and only acts if the last Update's ground sphere check found ground.
 */
using UnityEngine;

public class PlayerMovement : MonoBehaviour
{
    public float speed = 8f;
    public float gravity = -9.81f;
    public float jumpHeight = 3f;

    public float normalHeight = 2f;
    public float crouchHeight = 1f;
    public float crouchSpeedScale = 0.5f;
    public float aimSpeedScale = 0.5f;

    public CharacterController controller;
    public Transform groundChecker;
    public LayerMask groundMask;

    public float groundDistance = 0.4f;
    bool isGrounded;

    Vector3 velocity;

    void Start()
    {
        controller = GetComponent<CharacterController>();
        InputManager.instance.controls.Main.Jump.performed += x => Jump();
    }

    void Update()
    {
        //Crouch and Aim speed scaling
        float speedScale = 1;
        speedScale *= InputManager.instance.controls.Main.Crouch.IsPressed() ? crouchSpeedScale : 1;
        // The scales multiply: crouching while aiming, with both at 0.5, gives a quarter of normal
        // speed.
        speedScale *= InputManager.instance.controls.Main.Aim.IsPressed() ? aimSpeedScale : 1;

        controller.height = InputManager.instance.controls.Main.Crouch.IsPressed() ? crouchHeight : normalHeight;

        //Gravity
        isGrounded = Physics.CheckSphere(groundChecker.position, groundDistance, groundMask);

        if (isGrounded && velocity.y < 0)
        {
            // A small downward value instead of zero keeps the controller pressed onto the ground,
            // so the ground check stays true.
            velocity.y = -2f;
        }

        //Move
        float x = InputManager.instance.controls.Main.Move.ReadValue<Vector2>().x;
        float z = InputManager.instance.controls.Main.Move.ReadValue<Vector2>().y;

        Vector3 move = transform.right * x + transform.forward * z;

        controller.Move(move * speed * speedScale * Time.deltaTime);

        //Jump
        velocity.y += gravity * Time.deltaTime;

        // Vertical velocity builds up every frame and is applied in a second Move, so falls
        // accelerate.
        controller.Move(velocity * Time.deltaTime);
    }

    void Jump()
    {
        if (isGrounded)
        {
            // Uses v = sqrt(-2gh): with jumpHeight 3 and gravity -9.81, the result is about 7.67
            // upward, which peaks 3 units high.
            velocity.y = Mathf.Sqrt(jumpHeight * -2f * gravity);
        }
    }

    void Crouch()
    {

    }
}
