/*
 * Turns on the gun and its camera on entry, then finishes the current quest when QuestLampManager
 * raises LampEventDone. That subscription is removed again on finish.
 */
using UnityEngine;

public class LightsQuest : Quest
{
    [SerializeField] private GameObject gun;
    [SerializeField] private GameObject gunCamera;

    public override void OnEnterQuest()
    {
        base.OnEnterQuest();
        gun.SetActive(true);
        gunCamera.SetActive(true);
        QuestLampManager.LampEventDone += QuestManager.Instance.FinishCurrentQuest;
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        QuestLampManager.LampEventDone -= QuestManager.Instance.FinishCurrentQuest;
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();
        Debug.Log("update" + base.name);
    }
}
