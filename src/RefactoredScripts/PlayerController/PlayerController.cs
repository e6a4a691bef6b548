/*
 * Moves and turns a CharacterController-driven player from either an on-screen joystick value or
 * the input manager's move value, adding its own gravity and jump. SetUp must run before the first
 * Update, because it caches the animator, input manager, controller and PlayerData values that
 * Update reads. Each frame, Update sets animator flags and then calls gravity, rotation and
 * movement in that order. The vertical velocity reaches the movement step through direction.y.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class PlayerController : MonoBehaviour
{
    private float moveSpeed;
    private float gravity = -9.81f;
    private float gravityMultiplier;
    private bool canJump;
    private float jumpForce;
    private float smoothTime = 0.05f;

    private InputManager inputManager;

    private CharacterController characterController;

    private float velocity;
    private float currentVelocity;

    private Vector3 direction;

    private PlayerData playerData;
    private Animator animator;

    //Hash
    private int isMovingHash;
    private int isSprintingHash;
    private int isJumpingHash;
    private int pickupHash;

    public Animator PlayerAnimator { get => animator;}

    public void SetUp(Animator animatorRef)
    {
        animator = animatorRef;
        inputManager = InputManager.Instance;
        characterController = GetComponent<CharacterController>();
        playerData = PlayerData.Instance;
        moveSpeed = playerData.MoveSpeed;
        canJump = playerData.CanJump;
        jumpForce = playerData.JumpForce;
        gravityMultiplier = playerData.GravityMultiplier;

        //Animator Hash
        isMovingHash = Animator.StringToHash("IsMoving");
        isSprintingHash = Animator.StringToHash("IsRunning");
        isJumpingHash = Animator.StringToHash("Jump");
        pickupHash = Animator.StringToHash("PickUp");
        // The jump listener is only added when PlayerData allows jumping.
        if (canJump)
        {
            inputManager.OnJumpPressedEvent.AddListener(DoJump);
        }
    }

    public void ToggleCharacterControllerState(bool value)
    {
        characterController.enabled = value;
    }

    /// <summary>
    /// Clears the movement animation flags so the character does not keep its walk or run pose
    /// while disabled.
    /// </summary>
    private void OnDisable()
    {
        if(animator != null)
        {
            animator.SetBool(isMovingHash, false);
            animator.SetBool(isSprintingHash, false);
        }      
    }

    private void Update()
    {
        bool isMovingBool = false;

        if (!characterController.enabled)
        {
            return;
        }

        // The joystick takes precedence when PlayerData says it is in use; its x and y map to
        // world x and z.
        if (playerData.UseJoyStick)
        {
            if (playerData.JoyStickValue.sqrMagnitude != 0)
                isMovingBool = true;

            direction = new Vector3(playerData.JoyStickValue.x, 0, playerData.JoyStickValue.y);
        }
        else
        {
            if (inputManager.MoveValue.sqrMagnitude != 0)
                isMovingBool = true;

            direction = new Vector3(inputManager.MoveValue.x, 0, inputManager.MoveValue.y);
        }


        if (isMovingBool)
        {
            animator.SetBool(isMovingHash, true);
           
        }
        else
        {
            animator.SetBool(isMovingHash, false);
            animator.SetBool(isSprintingHash, false);
        }

        ApplyGravity();
        ApplyRotation();
        ApplyMovement();
    }

    private void ApplyRotation()
    {

        // Atan2(x, z) measures the heading from world forward (+z): input (1, 0) gives 90 degrees.
        // With no input the method returns early, so the player keeps its last facing.
        // SmoothDampAngle eases toward the target over about smoothTime.
        float targetAngle = 0;
    

        //joystick logic to rotate direction
        if(playerData.UseJoyStick)
        {
            if (playerData.JoyStickValue.sqrMagnitude == 0) return;
            targetAngle = Mathf.Atan2(playerData.JoyStickValue.x, playerData.JoyStickValue.y) * Mathf.Rad2Deg;
        }
        else
        {
            if (inputManager.MoveValue.sqrMagnitude == 0) return;
            targetAngle = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
        }

 
        float angle = Mathf.SmoothDampAngle(transform.eulerAngles.y, targetAngle, ref currentVelocity, smoothTime);

        transform.rotation = Quaternion.Euler(0, angle, 0);
    }

    private void ApplyMovement()
    {
        // Only the horizontal part is scaled by PlayerData's move speed, read every frame.
        // direction.y already holds the vertical velocity, and the whole vector is scaled by the
        // frame time.
        characterController.Move(new Vector3(direction.x * playerData.MoveSpeed, direction.y, direction.z * playerData.MoveSpeed) * Time.deltaTime);
    }

    private void DoJump()
    {
        // While grounded, ApplyGravity usually holds velocity at -1, so the jump leaves it at
        // jumpForce - 1.
        if (characterController.isGrounded)
        {
            animator.SetTrigger(isJumpingHash);
            velocity += jumpForce;
        }
    }

    private void ApplyGravity()
    {
        // While grounded and not rising, velocity is pinned to -1 so the controller keeps pressing
        // into the ground and isGrounded stays true. Otherwise gravity accumulates: with
        // multiplier 2 at 0.02 s per frame, velocity drops by 0.3924 each frame.
        if (characterController.isGrounded && velocity < 0.0f)
        {
            velocity = -1f;
        }
        else
        {
            velocity += gravity * gravityMultiplier * Time.deltaTime;
        }

        direction.y = velocity;
    }
}
