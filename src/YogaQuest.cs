/*
 * Quest that shows the yoga manager and a pulsing instruction image, starts the poses and finishes
 * when YogaManager raises OnYogaEnd. Finishing unsubscribes, hides both and kills the pulse.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class YogaQuest : Quest
{
    public YogaManager yogaManager;
    public Image instructionImage;
    private Tween canvasTween;

    public override void OnEnterQuest()
    {
        yogaManager.gameObject.SetActive(true);
        instructionImage.gameObject.SetActive(true);
        yogaManager.StartYoga();
        base.OnEnterQuest();
        Debug.Log("start" + name);
        YogaManager.OnYogaEnd += QuestManager.Instance.FinishCurrentQuest;
        // Scales the image to 0.9 in 0.1 s and back, looping forever (-1) until killed in
        // OnFinishQuest.
        canvasTween = instructionImage.transform.DOScale(0.9f, 0.1f).SetLoops(-1, LoopType.Yoyo);
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        Debug.Log("finish" + name);
        YogaManager.OnYogaEnd -= QuestManager.Instance.FinishCurrentQuest;
        yogaManager.gameObject.SetActive(false);
        canvasTween.Kill(false);
        instructionImage.gameObject.SetActive(false);
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();
        Debug.Log("update" + name);
    }
}
