/*
 * Moves and rotates the player's view. Each frame it eases its position toward a follow point at
 * the player's speed. Look input is applied with a pitch clamp. LookAt turns toward a target over
 * several frames before calling a callback. The follow point defaults to the player's
 * HeadMountPoint and quests can swap it, so LookAt waits for both the turn and the move to finish.
 */
using System;
using System.Collections;
using UnityEngine;

public class Head : MonoBehaviour
{
    [SerializeField] private Player player;
    private Transform followPoint;

    private void Awake()
    {
        followPoint = player.HeadMountPoint;
    }

    public void Rotate(Vector2 angle)
    {
        // eulerAngles.x runs from 0 to 360, so a pitch landing between 90 and 270 is clamped to
        // 270 (looking up) or 90 (looking down). Example: x=80 and angle.y=-20 gives 100, so
        // angle.y becomes -10 and the new pitch is 90. Likewise x=280 and angle.y=20 gives 260, so
        // angle.y becomes 10 and the pitch is 270.
        if (transform.rotation.eulerAngles.x - angle.y > 90)
        {
            if (transform.rotation.eulerAngles.x - angle.y < 270)
            {
                if(transform.rotation.eulerAngles.x - angle.y > 180)
                {
                    angle.y = -(270 -transform.rotation.eulerAngles.x);
                }
                else if(transform.rotation.eulerAngles.x - angle.y < 180)
                {
                    angle.y = - (90 - transform.rotation.eulerAngles.x);
                }
            }
        }
        transform.rotation = Quaternion.Euler(new Vector3(-angle.y, angle.x, 0) + transform.rotation.eulerAngles);
    }

    public void ChangeFollowPoint(Transform newFollowPoint)
    {
        if (newFollowPoint == null)
        {
            this.followPoint = player.HeadMountPoint;
            return;
        }
        this.followPoint = newFollowPoint;
    }

    public void LookAt(Transform lookAtPoint, Action onTurnEnd = null)
    {
        StartCoroutine(LookAtCoroutine(lookAtPoint, onTurnEnd));
    }
    private IEnumerator LookAtCoroutine(Transform lookAtPoint, Action onTurnEnd = null)
    {
        // Turns by at most 1 degree per frame until within 0.1 degrees of the target, so the
        // turn's duration depends on frame rate.
        while (Quaternion.Angle(this.transform.rotation, Quaternion.LookRotation(lookAtPoint.position - this.transform.position)) > 0.1f)
        {
            var rotation = Quaternion.LookRotation(lookAtPoint.position - this.transform.position);
            this.transform.rotation = Quaternion.RotateTowards(this.transform.rotation, rotation, 1f);
            yield return null;
        }

        while(Vector3.Distance(followPoint.position, this.transform.position) > 0.1f)
        {
            yield return null;
        }

        onTurnEnd?.Invoke();
    }

    private void Update()
    {
        // Speed is in units per second; scaling by deltaTime keeps the follow rate independent of
        // frame rate.
        transform.position = Vector3.MoveTowards(transform.position, followPoint.position, player.Speed * Time.deltaTime);
    }
}
