/*
 * Quest that drives an MG_Programming typing minigame. On entry it locks the player, moves the
 * head to targetHeadPoint, turns it toward lookAtPoint and starts the animation. Keyboard input is
 * enabled only once the head has turned and arrived. Each tick uses at most one pending key press
 * to advance the text. When progress reaches 1 it finishes the quest, plays the end animation and
 * gives control back after one second.
 */
using System.Collections;
using UnityEngine;

[RequireComponent(typeof(MG_Programming))]
public class ProgrammingQuest : Quest
{
    [SerializeField] private Transform targetHeadPoint;
    [SerializeField] private Transform lookAtPoint;
    [SerializeField] private Animator anim;
    private Player player;
    private MG_Programming mg_filler;

    public override void OnEnterQuest()
    {
        base.OnEnterQuest();

        player = FindFirstObjectByType<Player>();
        mg_filler = GetComponent<MG_Programming>();

        anim.gameObject.SetActive(true);
        player.CanKick = false;
        player.CanMove = false;
        player.CanTurn = false;

        player.Head.ChangeFollowPoint(targetHeadPoint);
        // CanAllKeyboard stays off until Head.LookAt calls back, so Player.AllKeyboard ignores
        // keys pressed during the turn.
        player.Head.LookAt(lookAtPoint, onTurnEnd: () => {
            player.CanAllKeyboard = true; 
        });
        anim.SetTrigger("Play");
    }

    public override void OnFinishQuest()
    {
        // Turning off CanAllKeyboard makes Player.AllKeyboard ignore any further presses once the
        // quest is over.
        player.CanAllKeyboard = false;
        base.OnFinishQuest();
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();

        if (player.ConsumeAllKeyboard())
        {
            var progress = mg_filler.UpdateText();
            if (progress == 1)
            {
                QuestManager.Instance.FinishCurrentQuest();
                anim.SetTrigger("End");
                StartCoroutine(DisableAfterDelay());
            }
        }
    }

    public IEnumerator DisableAfterDelay()
    {
        yield return new WaitForSeconds(1);
        // A null follow point sends the head back to the player's HeadMountPoint.
        player.Head.ChangeFollowPoint(null);
        player.CanKick = true;
        player.CanMove = true;
        player.CanTurn = true;
        anim.gameObject.SetActive(false);
        player = null;
    }
}
