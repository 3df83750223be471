/*
 * Forwards ApplyKick to the assigned Player so the call can be made on this object.
 */
using UnityEngine;

public class AnimationKickApply : MonoBehaviour
{
    [SerializeField] private Player player;

    public void ApplyKick()
    {
        player.ApplyKick();
    }
}
