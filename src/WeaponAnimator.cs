/*
 * Drives a weapon's Animator for zoom and shooting; each shot also takes a bullet from the shared
 * pool and places it at the spawn transform.
 */
using UnityEngine;

public class WeaponAnimator : MonoBehaviour
{
    [SerializeField] private Animator anim;

    private float zoomAnimTime;
    public float ZoomAnimTime => zoomAnimTime;

    public bool canShoot = true;

    public Transform bulletSpawnTransform; //transform where bullets will be spawned

    void Start()
    {
        // Overrides any Inspector-assigned Animator with this GameObject's own.
        anim = GetComponent<Animator>();
    }

    void SetZoomAnimTime()
    {
        foreach(AnimationClip clip in anim.runtimeAnimatorController.animationClips) // looping trough animation clips
        {
            if (clip.name == "ZoomInAnim")
            {
                // If no clip is named ZoomInAnim, zoomAnimTime keeps its previous value.
                zoomAnimTime = clip.length;
                return; // finished
            }
        }
    }

    public void ZoomIn(bool zoomIn)
    {
        anim.SetBool("Zoom", zoomIn);
    }

    public void Shoot()
    {
        anim.SetTrigger("Shoot");

        GameObject bullet = Pool.singleton.Get("Bullet");
        // When the pool returns null, the shot animation still plays but no bullet appears.
        if (bullet != null)
        {
            // Positioned before activation so the bullet is enabled at the spawn point.
            bullet.transform.SetPositionAndRotation(bulletSpawnTransform.position, bulletSpawnTransform.rotation);
            bullet.SetActive(true);
        }
    }

    public void ShootDone()
    {
        canShoot = true;
    }
}
