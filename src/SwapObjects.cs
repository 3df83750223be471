/*
 * Flips the active state of each listed object, so calling Swap twice restores the original.
 */
using System.Collections.Generic;
using UnityEngine;

public class SwapObjects : MonoBehaviour
{
    [SerializeField]
    private List<GameObject> objectsToSwap;
    public void Swap()
    {
        foreach (var obj in objectsToSwap)
        {
            obj.SetActive(!obj.activeSelf);
        }
    }
}
