using System;
using UnityEngine;

/// <summary>
/// A burning person; the first hit with the extinguisher puts the fire out and raises the event.
/// </summary>
public class PersonToExtinguish : MonoBehaviour
{
    public static Action OnExtinguishedPerson;

    [SerializeField] private GameObject fire;
    private bool extinguished;

    public void ExtinguishPerson()
    {
        if (extinguished)
        {
            return;
        }

        extinguished = true;
        fire.SetActive(false);
        OnExtinguishedPerson?.Invoke();
    }
}
