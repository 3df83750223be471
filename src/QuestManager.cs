/*
 * Runs one quest at a time. StartQuest hides quest givers, calls the quest's OnEnterQuest, sets
 * the instruction text and shows the start line with optional looped audio, and Update forwards
 * each frame to OnQuestTick. Quests end themselves by calling FinishCurrentQuest through the
 * static Instance, often from events they subscribed to in OnEnterQuest. Finishing records the
 * giver as done, reactivates givers not yet done, shows the end line and chains straight into the
 * quest's nextQuest if it has one. The giver list is filled in Start, so no quest may start before
 * then.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class QuestManager : MonoBehaviour
{
    [SerializeField]
    private Quest currentQuest;
    [SerializeField]
    private List<QuestGiver> doneQuestGivers;
    private List<QuestGiver> questGivers;
    [SerializeField]
    private QuestInstructionsUI instructionsUI;
    [SerializeField]
    private DialogueUI dialogueUI;
    public static QuestManager Instance { get; private set; }
    private Quest nextQuest;
    public void Awake()
    {
        Instance = this;
    }

    public void Start()
    {
        instructionsUI = FindFirstObjectByType<QuestInstructionsUI>();
        if (instructionsUI == null)
        {
            Debug.LogError("Nie ma QuestInstructionsUI");
        }

        questGivers = FindObjectsByType<QuestGiver>(FindObjectsInactive.Include, FindObjectsSortMode.None).ToList();
    }
    public void StartQuest(Quest quest)
    {
        QuestGiver questGiver = quest.GetQuestGiver();
        for (int i = 0; i < questGivers.Count; i++)
        {
            // The quest's own giver stays visible only when ShouldStayActive is set, but it can no
            // longer hand out quests; every other giver is hidden.
            if (questGivers[i] == questGiver && questGiver.ShouldStayActive)
            {
                questGiver.CanGiveQuest = false;
                continue;
            }
            questGivers[i].ActivateQuestGiver(false);
        }
        currentQuest = quest;
        currentQuest?.OnEnterQuest();
        instructionsUI.SetInstructionsText(quest);
        string s = questGiver.questGiverName + ": " + quest.startSentence.text;
        dialogueUI.ShowDialogue(s, quest.startSentence.onScreenTime);
        if (quest.startSentence.audioClip != null)
        {
            SoundManager.Instance.PlaySFXLoop(quest.startSentence.audioClip, 1f);
            // The clip loops, so the coroutine stops it after the sentence's on-screen time; a 3 s
            // sentence plays its clip for 3 s.
            StartCoroutine(ISFXEnd(quest.startSentence.audioClip, quest.startSentence.onScreenTime));
        }
    }

    public void Update()
    {
        currentQuest?.OnQuestTick();
    }

    public void FinishCurrentQuest()
    {
        if (currentQuest == null)
        {
            return;
        }
        if (currentQuest.GetQuestGiver() != null)
        {
            doneQuestGivers?.Add(currentQuest.GetQuestGiver());
        }

        for (int i = 0; i < questGivers.Count; i++)
        {
            ActivateIfNotDone(questGivers[i]);
        }

        currentQuest?.OnFinishQuest();
        // This is read before currentQuest is cleared below. StartQuest then runs inside this
        // call, so the next quest's OnEnterQuest happens in the same frame.
        nextQuest = currentQuest.nextQuest;

        string s = currentQuest.GetQuestGiver().questGiverName + ": " + currentQuest.endSentence.text;
        dialogueUI.ShowDialogue(s, currentQuest.endSentence.onScreenTime);
        if (currentQuest.endSentence.audioClip != null)
        {
            SoundManager.Instance.PlaySFXLoop(currentQuest.endSentence.audioClip, 1f);
            StartCoroutine(ISFXEnd(currentQuest.endSentence.audioClip, currentQuest.endSentence.onScreenTime));
        }
        instructionsUI.SetInstructionsText("");
        currentQuest = null;
        if (nextQuest != null)
        {
            StartQuest(nextQuest);
        }
    }

    private void ActivateIfNotDone(QuestGiver questGiver)
    {
        bool active = doneQuestGivers.Contains(questGiver);
        questGiver.ActivateQuestGiver(!active);
    }

    IEnumerator ISFXEnd(AudioClip clip, float time)
    {
        yield return new WaitForSeconds(time);
        SoundManager.Instance.StopSFXLoop(clip);
    }
}
