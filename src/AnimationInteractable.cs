/*
 * Runs a scripted interaction. Use freezes the player and moves the head to a follow point. When
 * the head's LookAt callback runs, it shows extra objects and triggers every animator. Each
 * animator reports back through OnEnd, and the shared countdown in animatorEndCounter lets only
 * the last report undo the setup: that report restores the head, hides the objects, unlocks the
 * player and raises OnEndEvent. Use must run before OnEnd, because OnEnd reads the player that Use
 * stored.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class AnimationInteractable : MonoBehaviour, I_Interactable
{
    [SerializeField] private string objectName;
    [SerializeField] private Transform targetHeadPoint;
    [SerializeField] private Transform lookAtPoint;

    [SerializeField] private List<Animator> animators;
    [SerializeField] private List<GameObject> objectsToEnable;
    [SerializeField] private UnityEvent OnEndEvent;

    [SerializeField, Header("Information only")]
    private int animatorEndCounter;

    private Player player;
    /// <summary>
    /// Hashed once so each SetTrigger call skips the string lookup.
    /// </summary>
    private static readonly int Play = Animator.StringToHash("Play");

    private void Awake()
    {
        animatorEndCounter = animators.Count;
    }

    public string GetName() => objectName;

    public void Use(Player _player)
    {
        //Lock player
        player = _player;
        player.CanKick = false;
        player.CanMove = false;
        player.CanTurn = false;
        player.CanInteract = false;

        player.Head.ChangeFollowPoint(targetHeadPoint);
        player.Head.LookAt(lookAtPoint, () =>
        {
            //Enable objects
            foreach(var obj in objectsToEnable) {
                obj.SetActive(true);
            }

            //Play animations
            foreach(var anim in animators) {
                anim.SetTrigger(Play);
            }
        });
    }

    public void OnEnd()
    {
        animatorEndCounter--;
        // With three animators, the first two calls leave the counter at 2 and 1 and return; the
        // third reaches 0 and runs the teardown. With an empty list the counter goes from 0 to -1,
        // so the first call tears down at once.
        if (animatorEndCounter > 0)
            return;

        // Refilled so the interaction can run again.
        animatorEndCounter = animators.Count;

        //Reset head
        player.Head.ChangeFollowPoint(null);

        //Disable objects
        foreach (var obj in objectsToEnable)
        {
            obj.SetActive(false);
        }
        
        //Unlock player
        player.CanKick = true;
        player.CanMove = true;
        player.CanTurn = true;
        player.CanInteract = true;
        
        OnEndEvent?.Invoke();
    }
}
