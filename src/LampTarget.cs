/*
 * Raises the static died event whenever this component is disabled, including when its object is
 * deactivated or destroyed.
 */
using System;
using UnityEngine;

public class LampTarget : MonoBehaviour
{
    public static Action died;

    private void OnDisable()
    {
        died?.Invoke();
    }
}
