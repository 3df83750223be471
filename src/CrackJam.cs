/*
 * Holds quest progress as a singleton. Awake counts the active Quest objects as the goal. Each
 * later change to QuestsCompleted recomputes GameCompletion as completed divided by goal and
 * announces it through OnGameCompletionChanged. Start repeats the current value for listeners and
 * starts the looping music.
 */
using System;
using UnityEngine;

public class CrackJam : MonoBehaviour
{
    [Header("Game Data")]
    [Range(0f, 1f)]
    public float GameCompletion;
    public Action<float> OnGameCompletionChanged;

    public static CrackJam Instance;

    private int questsToComplete;

    public int LaptopsToStealCodeFrom = 3;

    public int QuestsToComplete
    {
        get => questsToComplete;
        private set
        {
            questsToComplete = value;
            // Example: 1 of 4 quests gives 0.25. If no quests are found, 0/0 in float arithmetic
            // gives NaN rather than throwing.
            GameCompletion = (float)QuestsCompleted / QuestsToComplete;
            OnGameCompletionChanged?.Invoke(GameCompletion);
        }
    }

    private int questsCompleted;

    public int QuestsCompleted
    {
        get => questsCompleted;
        set
        {
            questsCompleted = value;
            GameCompletion = (float)QuestsCompleted / QuestsToComplete;
            OnGameCompletionChanged?.Invoke(GameCompletion);
        }
    }

    private void Awake()
    {
        Instance = this;
        // Inactive Quest objects are not counted.
        QuestsToComplete = FindObjectsByType<Quest>(FindObjectsInactive.Exclude, FindObjectsSortMode.None).Length;
    }
    
    void Start()
    {
        OnGameCompletionChanged?.Invoke(GameCompletion);
        SoundManager.Instance.PlaySFXLoop("elevator-music");
    }
}
