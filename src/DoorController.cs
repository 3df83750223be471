using UnityEngine;

/// <summary>
/// Swings open once about the up axis when kicked; an open door stays as it is.
/// </summary>
public class DoorController : MonoBehaviour
{
    [SerializeField] private float openAngle = 90f;
    private bool opened;

    public void OpenDoor()
    {
        if (opened)
        {
            return;
        }

        opened = true;
        transform.Rotate(0, openAngle, 0);
    }
}
