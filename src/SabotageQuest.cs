/*
 * Quest that enables every active AnimationInteractable named "Podepnij toster" on entry and
 * finishes as soon as InventoryManager reports any added item.
 */
using DG.Tweening;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class SabotageQuest : Quest
{
    public override void OnEnterQuest()
    {
        base.OnEnterQuest();

        // OnFinishQuest uses the same method on the same Instance, so the -= there removes this
        // handler.
        InventoryManager.OnAddedItem += QuestManager.Instance.FinishCurrentQuest;

        FindObjectsByType<AnimationInteractable>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(i => i.GetName() == "Podepnij toster").ToList()
            .ForEach(i => i.enabled = true);
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        InventoryManager.OnAddedItem -= QuestManager.Instance.FinishCurrentQuest;

        List<AnimationInteractable> interactables = FindObjectsByType<AnimationInteractable>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(i => i.GetName() == "Podepnij toster").ToList();
        interactables.ForEach(i => i.enabled = false);
        // Each found interactable gets the GameObject of its child ParticleSystem turned on; ones
        // without one are skipped by the ?. operator.
        interactables.ForEach(i => i.gameObject.GetComponentInChildren<ParticleSystem>()?.gameObject.SetActive(true));
    }
}
