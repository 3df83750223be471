/*
 * Moves the object along its local Y axis every frame and deactivates it on its first collision or
 * after five seconds, whichever comes first. Disabling stops the timer, so each re-enable starts a
 * fresh lifetime.
 */
using System.Collections;
using UnityEngine;

public class Bullet : MonoBehaviour
{
    [SerializeField] float speed = 20f;
    
    private void OnEnable()
    {
        StartCoroutine("DisableAfterLifetime");
    }

    private void OnDisable()
    {
        StopAllCoroutines();
    }

    private void Update()
    {
        // Translate works in local space here; with speed 20 the object covers 4 × 20 = 80 units
        // per second.
        transform.Translate(new Vector3(0, 4f * speed * Time.deltaTime, 0));
    }

    private void OnCollisionEnter(Collision coll)
    {
        gameObject.SetActive(false);
    }

    IEnumerator DisableAfterLifetime()
    {
        yield return new WaitForSeconds(5f);
        gameObject.SetActive(false);
    }
}
