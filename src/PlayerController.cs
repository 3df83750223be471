/*
 * Receives Input System action callbacks and forwards them to the Player on the same object. Move
 * and Turn act on performed events, Interact and Kick on started events, so each press triggers
 * them once.
 */
using UnityEngine;
using UnityEngine.InputSystem;

[RequireComponent(typeof(Player))]
[RequireComponent(typeof(PlayerInput))]
public class PlayerController : MonoBehaviour
{
    private Player player;
    [SerializeField] private float sensitivity = 0.1f;

    private void Awake()
    {
        player = GetComponent<Player>();

        if (player == null)
        {
            Debug.LogError("Could not find Player component on PlayerController");
        }
    }

    public void Move(InputAction.CallbackContext context)
    {
        // A released stick or key sends zero movement. A cancelled context is not performed, so
        // the method then returns.
        if (context.canceled)
        {
            player.Move(Vector2.zero);
        }

        if (!context.performed)
            return;

        Vector2 dir = context.ReadValue<Vector2>();

        player.Move(dir);
    }

    public void Turn(InputAction.CallbackContext context)
    {
        if (!context.performed)
            return;

        Vector2 dir = context.ReadValue<Vector2>();
        // Scales look deltas into degrees. Example: a mouse delta of (10,0) times 0.1 yaws the
        // head by 1 degree.
        player.Turn(dir * sensitivity);
    }

    public void Interact(InputAction.CallbackContext context)
    {
        if (!context.started)
            return;

        player.Interact();
    }

    public void AllKeyboard(InputAction.CallbackContext context)
    {
        if (!context.performed)
        {
            return;
        }

        player.AllKeyboard();
    }

    public void Kick(InputAction.CallbackContext context)
    {
        if (!context.started)
        {
            return;
        }

        player.Kick();
    }
}
