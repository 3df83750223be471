/*
 * Quest that freezes the player, fades a canvas in and restarts a timer from its start value. It
 * ends on the first keyboard input after the player's keyboard is re-enabled a second later.
 * Finishing fades the canvas out and gives movement back after one more second.
 */
using DG.Tweening;
using System.Collections;
using UnityEngine;

public class SleepQuest : Quest
{
    [SerializeField]
    private CanvasGroup sleepCanvasGroup;
    [SerializeField]
    private Timer timer;
    private Player player;
    public override void OnEnterQuest()
    {
        base.OnEnterQuest();
        player = FindFirstObjectByType<Player>();
        player.CanKick = false;
        player.CanMove = false;
        player.CanTurn = false;

        //consume input
        player.ConsumeAllKeyboard();

        //allow input after delay
        StartCoroutine(EnableInputAfterDelay());

        //tween canvas group alpha to 1
        DOTween.To(() => sleepCanvasGroup.alpha, x => sleepCanvasGroup.alpha = x, 1, 1);
        // Reset comes before resume so each sleep counts from startTimeS rather than from where
        // the last one stopped.
        timer.TimerReset();
        timer.TimerReume();
    }

    public override void OnFinishQuest()
    {
        StartCoroutine(EnableAfterDelay());
        timer.TimerStop();
        DOTween.To(() => sleepCanvasGroup.alpha, x => sleepCanvasGroup.alpha = x, 0, 1);
        base.OnFinishQuest();
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();

        if (player.ConsumeAllKeyboard())
        {
            QuestManager.Instance.FinishCurrentQuest();
        }
    }

    public IEnumerator EnableInputAfterDelay()
    {
        yield return new WaitForSeconds(1);
        player.CanAllKeyboard = true;
    }

    public IEnumerator EnableAfterDelay()
    {
        yield return new WaitForSeconds(1);

        player.CanKick = true;
        player.CanMove = true;
        player.CanTurn = true;
        // Cleared only after the flags are restored, because the delayed coroutine still needs the
        // reference.
        player = null;
    }
}
