/*
 * Plays the collision impact sound at the first contact point when a collision's relative speed is
 * strictly greater than minRelativeVelocity.
 */
using UnityEngine;
using UnityEngine.Serialization;

public class CollisionSFX : MonoBehaviour
{
    [SerializeField] private float minRelativeVelocity = 1f;
    
    void OnCollisionEnter(Collision collision)
    {
        if (collision.relativeVelocity.magnitude > minRelativeVelocity)
        {
            SoundManager.Instance.PlaySFXOneShot("collision impact", true, collision.GetContact(0).point);
        }
    }
}
