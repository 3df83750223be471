/*
 * Counts LampTarget died events and raises LampEventDone once the count reaches 10. The counter is
 * not reset here, so every later event raises it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class QuestLampManager : MonoBehaviour
{
    [SerializeField] private List<GameObject> lamps = new List<GameObject>();
    
    public int ileLamp;
    public static Action LampEventDone;

    private void Start()
    {
        LampTarget.died += PlusIleLamp;
    }

    private void OnDestroy()
    {
        LampTarget.died -= PlusIleLamp;
    }

    private void PlusIleLamp()
    {
        ileLamp++;
        if (ileLamp >= 10)
        {
            LampEventDone?.Invoke();
        }
    }
}
