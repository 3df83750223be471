/*
 * Drives a hand-held extinguisher. The hit action is enabled once in Awake, and while this
 * component is enabled it fires the OnExtinguish animator trigger. Extinguish casts a ray through
 * the screen centre, up to 2 units against the lm layers. It calls ExtinguishPerson on the first
 * PersonToExtinguish found on the hit object or any of its parents.
 */
using System;
using UnityEngine;
using UnityEngine.InputSystem;

public class ExtinguisherHandItem : MonoBehaviour
{
    public static Action OnPersonExtinguished;
    public InputAction hitAction;
    public LayerMask lm;
    public Animator animator;

    public void Awake()
    {
        hitAction.Enable();
    }

    private void OnEnable()
    {
        // Subscribing here and unsubscribing in OnDisable keeps a disabled item from reacting to
        // input.
        hitAction.performed += HitAction_performed;
    }

    private void OnDisable()
    {
        hitAction.performed -= HitAction_performed;
    }

    private void HitAction_performed(InputAction.CallbackContext obj)
    {
        UseItem();
    }
    
    public void Extinguish()
    {
        if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0f)),
                out RaycastHit hit, 2f, lm))
        {
            PersonToExtinguish target = null;
            
            var possibleTarget = hit.transform;
            // Walking up the parents lets a hit on a child collider reach a component higher up.
            // The loop stops at the first match or at the top of the hierarchy.
            while (possibleTarget != null)
            {
                target = possibleTarget.GetComponent<PersonToExtinguish>();
                if (target != null)
                {
                    target.ExtinguishPerson();
                    break;
                }
                possibleTarget = possibleTarget.parent;
            }
        }
    }

    public void UseItem()
    {
        animator.SetTrigger("OnExtinguish");
    }
}
