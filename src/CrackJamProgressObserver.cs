/*
 * Shows CrackJam's completion as a percentage in a text field, subscribing in Start and
 * unsubscribing when destroyed.
 */
using System;
using TMPro;
using UnityEngine;

public class CrackJamProgressObserver : MonoBehaviour
{
    [SerializeField] private TMP_Text completionText;

    void Start()
    {
        CrackJam.Instance.OnGameCompletionChanged += OnProgressUpdate;
    }

    private void OnDestroy()
    {
        CrackJam.Instance.OnGameCompletionChanged -= OnProgressUpdate;
    }

    private void OnProgressUpdate(float completion)
    {
        // The cast truncates, so 0.257 shows as 25%.
        completionText.text = $"CrackJam Progress: {(int)(completion*100)}%";
    }
}
