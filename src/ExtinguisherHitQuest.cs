/*
 * Counts extinguished people and finishes the current quest once that count reaches
 * PeopleToExtinguish. It listens to PersonToExtinguish.OnExtinguishedPerson only between entering
 * and finishing the quest.
 */
using UnityEngine;

public class ExtinguisherHitQuest : Quest
{
    public int PeopleToExtinguish = 1;
    public int peopleExtinhuished;

    public override void OnEnterQuest()
    {
        base.OnEnterQuest();
        Debug.Log("start" + base.name);
        PersonToExtinguish.OnExtinguishedPerson += CheckFinishQuest;
    }    
    
    private void CheckFinishQuest()
    {
        // The counter is not reset in OnEnterQuest, so counts from an earlier run of this quest
        // carry over.
        peopleExtinhuished++;
        if (peopleExtinhuished >= PeopleToExtinguish)
        {
            QuestManager.Instance.FinishCurrentQuest();
        }
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        Debug.Log("finish" + base.name);
        PersonToExtinguish.OnExtinguishedPerson -= CheckFinishQuest;
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();
        Debug.Log("update" + base.name);
    }
}
