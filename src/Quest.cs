/*
 * Base class for quests. It holds the name, instructions, spoken start and end sentences and the
 * next quest in the chain, plus the lifecycle hooks. Entering marks the QuestGiver on the same
 * object as started, and finishing adds one to CrackJam's completed count.
 */
using System;
using UnityEngine;

public abstract class Quest : MonoBehaviour
{
    public string questName;

    public string questInstructions;

    [Serializable]
    public class Sentence
    {
        public AudioClip audioClip;
        public string text;
        public float onScreenTime = 4;
    }

    public Sentence startSentence;
    public Sentence endSentence;

    public Quest nextQuest;

    public QuestGiver GetQuestGiver()
    {
        return GetComponent<QuestGiver>();
    }

    public virtual void OnEnterQuest()
    {
        // Expects a QuestGiver component on the same GameObject.
        GetQuestGiver().SetStartedImg(true);
    }
    
    public virtual void OnQuestTick()
    {
        
    }
    
    public virtual void OnFinishQuest()
    {
        CrackJam.Instance.QuestsCompleted++;
    }
}
