/*
 * Holds the single scene-wide player component that other code reaches through the static
 * Instance, exposing tuned movement values and passing calls on to the player controller, camera,
 * joystick, interaction detector and fade. SetUp must run before the methods that touch the mesh,
 * because it picks the active character mesh by GameData.CharacterIndex and gives its Animator to
 * the controller. The camera and controller toggles switch the InputManager between the Gameplay
 * and UI maps while they enable or disable the controller. Grabbing and dropping share one
 * held-item field.
 */
using PinePie.SimpleJoystick;
using System.Collections.Generic;
using UnityEngine;

public class PlayerData : MonoBehaviour
{
    private static PlayerData instance;

    [HideInInspector]
    public static PlayerData Instance { get { return instance; } }

    [Header("Movement")]
    [SerializeField] private float moveSpeed;
    [SerializeField] private bool canJump;
    [SerializeField] private float jumpForce;
    [SerializeField] private float gravityMultiplier;

    [Header("Refs")]
    [SerializeField] private PlayerController playerController;
    [SerializeField] private Transform playerControllerTransfrom;
    [SerializeField] private GameObject playerCam;
    [SerializeField] private JoystickController joystickController;
    [SerializeField] private PlayerInteractionDetector playerInteractionDetector;
    [SerializeField] private Fade fade;
    [SerializeField] private List<GameObject> playerMeshes;

    [Header("Items")]
    [SerializeField] private List<Transform> itemHandParents;

    private bool useJoyStick;
    private ItemPickUp currentHeldItem;

    private GameObject playerMesh;

    private void Awake()
    {
        // The first instance wins. A later duplicate destroys its whole GameObject and returns
        // before it can overwrite the static reference.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    #region Data Implimentation

    public float MoveSpeed { get { return moveSpeed; } }
    public bool CanJump { get { return canJump; } }
    public float JumpForce { get { return jumpForce; } }
    public float GravityMultiplier { get { return gravityMultiplier; } }
    #endregion

    public bool IsHoldingItem { get { return currentHeldItem != null; } }

    public Vector2 JoyStickValue { get { return joystickController.InputDirection; } }

    public bool UseJoyStick { get { return useJoyStick; } }

    public Transform PlayerControllerTransform { get { return playerControllerTransfrom; } }

    public Animator PlayerAnimator { get { return playerController.PlayerAnimator; } }

    public void TeleportPlayer(Transform point)
    {
        // The controller state is switched off for the position write and restored afterwards, so
        // the move happens while it is off.
        playerController.ToggleCharacterControllerState(false);

        // Only x and z come from the target, and the current height is kept. For example, a point
        // at (5, 10, 3) with the player at y 1 lands the player at (5, 1, 3). The local rotation
        // is copied, not the world rotation.
        playerControllerTransfrom.position = new Vector3(point.position.x, playerControllerTransfrom.position.y, point.position.z);
        playerControllerTransfrom.localRotation = point.localRotation;

        playerController.ToggleCharacterControllerState(true);
    }

    public void TeleportPlayer(Vector3 point, Transform rotationPoint)
    {
        playerController.ToggleCharacterControllerState(false);
        // Unlike the other overload, this one uses the full position including y, and takes the
        // rotation from a separate transform.
        playerControllerTransfrom.position = point;
        playerControllerTransfrom.localRotation = rotationPoint.localRotation;
        playerController.ToggleCharacterControllerState(true);
    }

    public void SetUp()
    {
        // Mesh 0 is hidden first, then the mesh at CharacterIndex is shown. With index 0 the same
        // mesh is hidden and then turned back on. The index must lie within playerMeshes.
        playerMeshes[0].SetActive(false);
        playerMesh = playerMeshes[GameData.CharacterIndex];
        playerMesh.SetActive(true);
        playerInteractionDetector.SetUp();
        playerController.SetUp(playerMesh.GetComponent<Animator>());
    }

    public void ToggleJoyStickMovement()
    {
        // The joystick object's active state follows the flag. The flag starts false, so the first
        // call shows the joystick.
        useJoyStick = !useJoyStick;
        if (useJoyStick)
        {
            joystickController.gameObject.SetActive(true);
        }
        else
        {
            joystickController.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// With value false the camera always turns off, but input and movement change only when
    /// turnOfMovement is set. Without it, the controller stays enabled and the input map is left as
    /// it is.
    /// </summary>
    public void TogglePlayerCam(bool value, bool turnOfMovement = false, bool hidePlayer = true)
    {
        playerCam.SetActive(value);
        if (value)
        {
            // ShowPlayer and HidePlayer run after a 0.5 second delay and act on the mesh chosen in
            // SetUp.
            Invoke(nameof(ShowPlayer), 0.5f);
            InputManager.Instance.ToggleInputMap(InputMapType.Gameplay);
            playerController.enabled = true;
        }
        else if ((!value) && turnOfMovement)
        {
            if (hidePlayer)
            {
                Invoke(nameof(HidePlayer), 0.5f);
            }
            InputManager.Instance.ToggleInputMap(InputMapType.UI);
            playerController.enabled = false;
        }
    }

    public void ShowPlayer()
    {
        playerMesh.SetActive(true);
    }

    public void HidePlayer()
    {
        playerMesh.SetActive(false);
    }

    public void TogglePlayerController(bool value)
    {
        if (value)
        {
            InputManager.Instance.ToggleInputMap(InputMapType.Gameplay);
            playerController.enabled = true;
        }
        else
        {
            InputManager.Instance.ToggleInputMap(InputMapType.UI);
            playerController.enabled = false;
        }
    }

    public void ChangeCharacterPlayType(int type)
    {
    }

    #region Items
    public void TryGrabItem(ItemPickUp itemToGrab)
    {
        // Any held item is released through DropItem first. Both branches then make the new item
        // current, parent it under the hand transform for the current character, and zero its
        // local position so it sits at the hand's origin.
        if (currentHeldItem != null)
        {
            DropItem();

            currentHeldItem = itemToGrab;

            itemToGrab.transform.parent = itemHandParents[GameData.CharacterIndex];
            itemToGrab.transform.position = Vector3.zero;
            itemToGrab.transform.localPosition = Vector3.zero;
        }
        else
        {
            currentHeldItem = itemToGrab;
            itemToGrab.transform.parent = itemHandParents[GameData.CharacterIndex];

            itemToGrab.transform.position = Vector3.zero;
            itemToGrab.transform.localPosition = Vector3.zero;
        }
        // The new item's object is activated whether or not an earlier item was dropped.
        currentHeldItem.gameObject.SetActive(true);
    }

    public ItemPickUp DropItem()
    {
        ItemPickUp item = null;
        // The method returns the released item, or null with a logged error when nothing is held.
        // The item's own DropItem runs before the field is cleared, and after that IsHoldingItem
        // reads false.
        if (currentHeldItem != null)
        {
            item = currentHeldItem;
            currentHeldItem.DropItem();
            currentHeldItem = null;
        }
        else
        {
            Debug.LogError("Can't drop item, because player is no holding any item!");
        }
        return item;
    }

    #endregion

    #region Animations
    public void DoFadeIn()
    {
        fade.DoFadeIn();
    }

    public void DoFadeOut()
    {
        // Fade-out passes 1.0 to Fade, while fade-in passes no argument.
        fade.DoFadeOut(1.0f);
    }
    #endregion
}
