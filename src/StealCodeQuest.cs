/*
 * Quest that enables the "Zainspiruj sie" interactables and shows progress as stolen/total,
 * polling CrackJam's remaining laptop count each tick. It ends through SubmitCodeSteal or on any
 * added inventory item.
 */
using UnityEngine;
using System.Linq;

public class StealCodeQuest : Quest
{
    private int baseCodes = 0;
    private int codesToSteal = 0;
    private string baseText;
    public override void OnEnterQuest()
    {
        base.OnEnterQuest();

        InventoryManager.OnAddedItem += QuestManager.Instance.FinishCurrentQuest;

        FindObjectsByType<AnimationInteractable>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(i => i.GetName() == "Zainspiruj sie").ToList()
            .ForEach(i => i.enabled = true);

        codesToSteal = CrackJam.Instance.LaptopsToStealCodeFrom;
        baseCodes = codesToSteal;
        // The plain instruction text is kept so the counter suffix is rebuilt each time instead of
        // appended; with 3 laptops it starts as "text 0/3".
        baseText = questInstructions;
        questInstructions = baseText + " " + (baseCodes - codesToSteal) + "/" + codesToSteal;
        QuestInstructionsUI.Instance.SetInstructionsText(this);
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();
        // The text changes only when the count moves: going from 3 down to 2 gives "text 1/3".
        if (codesToSteal != CrackJam.Instance.LaptopsToStealCodeFrom)
        {
            codesToSteal = CrackJam.Instance.LaptopsToStealCodeFrom;
            questInstructions = baseText + " " + (baseCodes - codesToSteal) + "/" + baseCodes;
            QuestInstructionsUI.Instance.SetInstructionsText(this);
        }
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        FindObjectsByType<AnimationInteractable>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Where(i => i.GetName() == "Zainspiruj sie").ToList()
            .ForEach(i => i.enabled = false);
        InventoryManager.OnAddedItem -= QuestManager.Instance.FinishCurrentQuest;
    }
}
