/*
 * Lets any caller finish QuestManager's current quest through a component method.
 */
using UnityEngine;

public class QuestFinisher : MonoBehaviour
{
    public void FinishQuest()
    {
        QuestManager.Instance.FinishCurrentQuest();
    }
}
