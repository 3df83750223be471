/*
 * Each LateUpdate turns this object toward the target at up to 360 degrees per second, so it
 * reacts to movement already applied in Update.
 */
using UnityEngine;

public class RotateTowards : MonoBehaviour
{
    [SerializeField]
    private Transform target;

    private void LateUpdate()
    {
        transform.rotation = Quaternion.RotateTowards(transform.rotation,
            Quaternion.LookRotation(target.position - transform.position),
            360 * Time.deltaTime);
    }
}
