/*
 * Toggles a gun zoom and fires from it. Zoom flips between zoomed in and out only while the
 * current inventory item is a gun. Each flip starts a coroutine that animates the pistol and lerps
 * the main camera's field of view between 60 and 30 over half a second. Shoot works only while
 * zoomed in and while the pistol animator allows it. It then casts a ray from the screen centre
 * and deactivates the first lamp-layer object hit within 100 units.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.InputSystem;

public class WeaponZoom : MonoBehaviour
{
    [SerializeField]
    private float zoomInFieldOfView = 30;
    [SerializeField]
    private WeaponAnimator pistolAnimator;
    [SerializeField]
    private PlayerInventory playerInventory;
    [SerializeField]
    private LayerMask layerMaskLamps;
    private float baseFieldOfView;
    public Camera animCam;
    private bool zoomedOut = true;
    private void Start()
    {
        baseFieldOfView = animCam.fieldOfView;
    }
    public void Zoom(InputAction.CallbackContext context)
    {
        if (!context.performed) { return; }
        if (InventoryManager.Instance.GetItemByIndex(InventoryManager.Instance.GetCurrentItemIndex()) != null && InventoryManager.Instance.GetItemByIndex(InventoryManager.Instance.GetCurrentItemIndex()).itemType == ItemType.Gun)
        {
            if (zoomedOut)
            {
                // Stopping the running animation first keeps two coroutines from fighting over the
                // field of view when the key is pressed mid-animation; the new one restarts from
                // 60 or 30.
                StopAllCoroutines();
                StartCoroutine(ZoomAnim(true));
                zoomedOut = false;
            }
            else
            {
                StopAllCoroutines();
                StartCoroutine(ZoomAnim(false));
                zoomedOut = true;
            }
        }
    }

    private IEnumerator ZoomAnim(bool zoomIn)
    {
        pistolAnimator.ZoomIn(zoomIn);
        float startFieldOfView = 60;
        float endFieldOfView = 30;
        float elapsedTime = 0f;
        float waitTime = 0.5f;

        if (zoomIn)
        {
            while (elapsedTime < waitTime)
            {
                // At 0.25 s of 0.5 s, t is 0.5 and the field of view is 45.
                Camera.main.fieldOfView = Mathf.Lerp(startFieldOfView, endFieldOfView, (elapsedTime / waitTime));
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            // The loop ends just short of t = 1, so the end value is set exactly here.
            Camera.main.fieldOfView = endFieldOfView;
            yield return null;
        }
        else
        {
            while (elapsedTime < waitTime)
            {
                Camera.main.fieldOfView = Mathf.Lerp(endFieldOfView, startFieldOfView, (elapsedTime / waitTime));
                elapsedTime += Time.deltaTime;
                yield return null;
            }
            Camera.main.fieldOfView = startFieldOfView;
            yield return null;
        }
    }

    public void Shoot(InputAction.CallbackContext context)
    {
        if (!context.performed) { return; }

        if (!zoomedOut && pistolAnimator.canShoot)
        {
            pistolAnimator.Shoot(); pistolAnimator.canShoot = false;
            SoundManager.Instance.PlaySFXOneShot("pew", false, default(Vector3));

            RaycastHit hit;
            Debug.Log(Camera.main.ScreenToWorldPoint(new Vector3(Screen.width / 2, Screen.height / 2, 5)));
            if (Physics.Raycast(Camera.main.ScreenPointToRay(new Vector3(Screen.width / 2, Screen.height / 2, 0)), out hit, 100, layerMaskLamps))
            {
                hit.collider.gameObject.SetActive(false);
            }
        }
    }
}
