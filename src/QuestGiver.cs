/*
 * Interactable that asks QuestManager to start its quest when used, but only while CanGiveQuest is
 * on. ActivateQuestGiver switches that flag together with the marker image. SetStartedImg swaps
 * the marker between the attention and question sprites.
 */
using UnityEngine;
using UnityEngine.UI;

public class QuestGiver : MonoBehaviour, I_Interactable
{
    public string questGiverName;
    
    public Quest quest;

    public bool CanGiveQuest;

    public Image questImage;

    public Sprite attentionMark;
    public Sprite questionMark;

    public bool ShouldStayActive;
    
    public bool questStarted;

    public void ActivateQuestGiver(bool on)
    {
        CanGiveQuest = on;
        questImage.gameObject.SetActive(on);
    }

    public void SetStartedImg(bool on)
    {
        questStarted = on;
        questImage.sprite = questStarted ? questionMark : attentionMark;
    }

    public string GetName()
    {
        return questGiverName;
    }

    public void Use(Player player)
    {
        if (CanGiveQuest)
        {
            QuestManager.Instance.StartQuest(quest);
        }
    }
}
