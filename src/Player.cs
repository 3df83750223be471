/*
 * Player body for a first-person view. It turns move input into Rigidbody velocity along the
 * head's flattened facing and forwards look input to the Head. It opens doors on a kick and uses
 * interactables hit by a ray from the screen centre. Update shows the name of whatever is under
 * the crosshair within 2 units, and Interact searches again within 3.5 units. Quests lock actions
 * through the Can* flags. AllKeyboard sets a one-shot flag that ConsumeAllKeyboard reads and
 * clears.
 */
using TMPro;
using UnityEngine;

[RequireComponent(typeof(Rigidbody))]
public class Player : MonoBehaviour
{
    [Header("Settings")]
    public float Speed = 5f;

    public bool CanMove = true;
    public bool CanTurn = true;
    public bool CanKick = true;
    public bool CanInteract = true;
    public bool CanAllKeyboard;

    [Header("References")]
    public Transform HeadMountPoint;
    public GameObject kickColliderObject;
    public Head Head;
    [SerializeField] private Animator kickAnimator;
    [SerializeField] private TextMeshProUGUI text;

    private I_Interactable currentInteractable;
    private Rigidbody rb;
    private Vector3 velocity;
    [SerializeField] private LayerMask layerMask;
    [SerializeField] private LayerMask layerMaskDoor;
    private bool allKeyboardAvailable;
    private static readonly int KickAnimHash = Animator.StringToHash("Kick");

    private void Awake()
    {
        rb = GetComponent<Rigidbody>();

        if (rb == null)
        {
            Debug.LogError("Could not find Rigidbody component on Player");
        }
    }

    private void Update()
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out var hit, 2, layerMask))
        {
            // Walks up from the hit transform through its parents, so a collider on a child object
            // still finds the interactable on an ancestor.
            for (Transform i = hit.transform; i != null; i = i.parent)
            {
                currentInteractable = i.GetComponent<I_Interactable>();
                if (currentInteractable != null)
                {
                    break;
                }
            }
            
            if (currentInteractable == null)
            {
                text.text = "";
                return;
            }

            // For a disabled AnimationInteractable the method returns before setting text, so the
            // label keeps whatever it showed before.
            if (currentInteractable is AnimationInteractable animationInteractable && !animationInteractable.enabled)
            {
                return;
            }

            text.text = currentInteractable.GetName();
        }
        else
        {
            // Clears only when something was targeted, so the label is not rewritten every frame
            // with nothing hit.
            if (currentInteractable != null)
            {
                currentInteractable = null;
                text.text = "";
            }
        }
    }

    private void FixedUpdate()
    {
        // Zeroing y and renormalising keeps walking horizontal and at full speed even when the
        // head is pitched up or down.
        var front = Head.transform.forward;
        front.y = 0;
        front.Normalize();

        var right = Head.transform.right;
        right.y = 0;
        right.Normalize();

        // Move has already scaled velocity by Speed. Example: input (0,1) at Speed 5 gives 5 units
        // per second along the flattened forward.
        Vector3 moveVelocity = CanMove ? velocity.z * front + velocity.x * right : Vector3.zero;

        // The Rigidbody's own vertical velocity is kept so gravity still acts.
        rb.velocity = moveVelocity + new Vector3(0, rb.velocity.y, 0);
    }

    public void Move(Vector2 direction)
    {
        if (!CanMove)
        {
            velocity = Vector3.zero;
            return;
        }

        velocity = new Vector3(direction.x * Speed, rb.velocity.y, direction.y * Speed);
    }

    public void Turn(Vector2 angle)
    {
        if (!CanTurn)
        {
            return;
        }

        Head.Rotate(angle);
    }

    public void Kick()
    {
        if (!CanKick)
        {
            return;
        }

        kickAnimator.SetTrigger(KickAnimHash);
        
        // The object hit on layerMaskDoor is expected to carry a DoorController.
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out var hit, 3.5f, layerMaskDoor))
        {
            hit.collider.gameObject.GetComponent<DoorController>().OpenDoor();
        }
        
        SoundManager.Instance.PlaySFXOneShot("hard swing");
    }

    public void ApplyKick()
    {
        // The kick collider exists for one physics step, because DisableKick turns it off after
        // the next WaitForFixedUpdate.
        kickColliderObject.SetActive(true);
        StartCoroutine(DisableKick());
    }

    private System.Collections.IEnumerator DisableKick()
    {
        yield return new WaitForFixedUpdate();
        kickColliderObject.SetActive(false);
        yield return null;
    }

    public void Interact()
    {
        if (!CanInteract)
        {
            return;
        }

        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out var hit, 3.5f, layerMask))
        {
            I_Interactable currentInteractable = null;
            for (Transform i = hit.transform; i != null; i = i.parent)
            {
                currentInteractable = i.GetComponent<I_Interactable>();
                if (currentInteractable != null)
                {
                    break;
                }
            }
            if (currentInteractable == null)
            {
                return;
            }

            if (currentInteractable is AnimationInteractable animationInteractable && !animationInteractable.enabled)
            {
                return;
            }

            currentInteractable.Use(this);
        }
    }

    public void AllKeyboard()
    {
        if (!CanAllKeyboard)
        {
            return;
        }

        allKeyboardAvailable = true;
    }

    public bool ConsumeAllKeyboard()
    {
        // Returns true at most once per AllKeyboard call.
        var value = allKeyboardAvailable;
        allKeyboardAvailable = false;
        return value;
    }
}
