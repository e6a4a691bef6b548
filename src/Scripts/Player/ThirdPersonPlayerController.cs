using UnityEngine;

public class ThirdPersonPlayerController : MonoBehaviour
{
    #region Movement Variables
    private float moveSpeed; // Walking speed
    private bool canJump; // Can player Jump?
    private float jumpForce; // Jump

    [SerializeField] private bool useMouseRotation;
    [SerializeField] private float rotationSpeed = 100f; // Speed of rotation when using A/D
    [SerializeField] private float rotationMouseSpeed = 2f; // Speed of rotation when using the mouse
    
    private float gravity = -9.81f;// Gravity force applied to the character
    private float gravityMultiplier;
    private float velocity; // Vertical movement
    #endregion

    #region References
    private InputManager inputManager;
    private CharacterController characterController;
    #endregion

    private Vector3 direction; // Player movement direction

    private PlayerData playerData;

    private void Start()
    {
        inputManager = InputManager.Instance;
        characterController = GetComponent<CharacterController>();
        playerData = PlayerData.Instance;

        moveSpeed = playerData.MoveSpeed;
        canJump = playerData.CanJump;
        jumpForce = playerData.JumpForce;
        gravityMultiplier = playerData.GravityMultiplier;
        
        // Checked once here, so changing CanJump later does not add or remove the listener.
        if (canJump)
        {
            //Jump Input
            inputManager.OnJumpPressedEvent.AddListener(DoJump);
        }
    }

    private void Update()
    {
        // Get movement direction
        if (playerData.UseJoyStick)
        {
            direction = new Vector3(playerData.JoyStickValue.x, 0f, playerData.JoyStickValue.y);
        }
        else
        {
            direction = new Vector3(inputManager.MoveValue.x, 0f, inputManager.MoveValue.y);

        }

        // Only lengths above 1 are scaled, so partial stick input keeps its slower speed while a
        // full diagonal (1,1) of length 1.41 becomes 1.
        if (direction.magnitude > 1f)
        {
            direction.Normalize(); // Normalize to avoid faster diagonal movement
        }

        // Must run before moving, because it writes the vertical velocity into direction.y, which
        // the A/D branch reads.
        ApplyGravity();

        if(useMouseRotation)
        {
            // In this mode x strafes; in the A/D mode x turns instead.
            Vector3 movement = transform.TransformDirection(direction) * moveSpeed;
            movement.y = velocity;

            // Move the player
            characterController.Move(movement * Time.deltaTime);

            // Rotate the player using the mouse (Horizontal axis)
            transform.Rotate(0f, inputManager.MouseValue.x * rotationMouseSpeed, 0f);
        }
        else
        {
            // Move the player in the direction they are facing
            Vector3 moveDirection = transform.forward * direction.z * moveSpeed;
            moveDirection.y = direction.y;

            // Move the player
            characterController.Move(moveDirection * Time.deltaTime);

            // Rotate the player using A/D (Horizontal axis)
            transform.Rotate(0f, direction.x * rotationSpeed * Time.deltaTime, 0f);
        }
    }

    private void DoJump()
    {
        if (characterController.isGrounded)
        {
            // Starting from the grounded -1, a jumpForce of 5 gives an upward speed of 4.
            velocity += jumpForce;
        }
    }

    private void ApplyGravity()
    {
        // Checking for velocity below zero keeps a fresh jump from being reset while still
        // grounded; -1 keeps pressing into the floor so isGrounded stays true.
        if (characterController.isGrounded && velocity < 0)
        {
            velocity = -1f; // Keeps the player grounded
        }
        else
        {
            velocity += gravity * gravityMultiplier * Time.deltaTime;
        }

        direction.y = velocity;
    }
}
