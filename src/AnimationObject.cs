/*
 * Forwards each OnEnd call to its AnimationInteractable, where it counts as one animator
 * finishing.
 */
using UnityEngine;

public class AnimationObject : MonoBehaviour
{
    [SerializeField] private AnimationInteractable animationInteractable;
    
    public void OnEnd()
    {
        animationInteractable.OnEnd();
    }
}
