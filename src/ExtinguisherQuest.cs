/*
 * Shows the extinguisher object on entry, then finishes the current quest on the first
 * InventoryManager.OnAddedItem event. The handler does not look at which item was added.
 */
using UnityEngine;

public class ExtinguisherQuest : Quest
{
    [SerializeField] public GameObject extinguisherGO;

    public override void OnEnterQuest()
    {
        extinguisherGO.SetActive(true);
        base.OnEnterQuest();
        Debug.Log("start" + base.name);
        InventoryManager.OnAddedItem += QuestManager.Instance.FinishCurrentQuest;
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        Debug.Log("finish" + base.name);
        // Removing the same method group works because delegates compare equal by target and
        // method.
        InventoryManager.OnAddedItem -= QuestManager.Instance.FinishCurrentQuest;
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();
        Debug.Log("update" + base.name);
    }
}
