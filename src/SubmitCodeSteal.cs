/*
 * Counts one laptop as done, finishes the current quest when none remain, and disables its own
 * AnimationInteractable so it cannot be used again.
 */
using UnityEngine;

public class SubmitCodeSteal : MonoBehaviour
{
    public void Submit()
    {
        CrackJam.Instance.LaptopsToStealCodeFrom--;
        if (CrackJam.Instance.LaptopsToStealCodeFrom <= 0)
        {
            QuestManager.Instance.FinishCurrentQuest();
        }

        AnimationInteractable anim = transform.GetComponent<AnimationInteractable>();
        if (anim != null)
        {
            anim.enabled = false;
        }
    }
}
