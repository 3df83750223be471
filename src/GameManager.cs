/*
 * Keeps one persistent game manager and a small state machine. Awake keeps the first instance,
 * destroys any later one, and marks the object to survive scene loads. UpdateGameState stores the
 * new state, runs its handler and only then raises the static OnGameStateChanged, so listeners see
 * the handler's effects. Start enters Game, which hides the cursor and finds the Player-tagged
 * object. MainMenu shows the cursor and clears the progress value; the other states have empty
 * handlers.
 */
using System;
using UnityEngine;

public class GameManager : MonoBehaviour
{
    public static GameManager Instance;
    public static event Action<GameState> OnGameStateChanged;
    public GameState state;

    /// <summary>
    /// Static, so one value is shared by every instance.
    /// </summary>
    public static float CrackJamProgress;

    private Player player;

    private void Awake()
    {
        if (Instance == null)
        {
            Instance = this;
        }
        else
        {
            Destroy(gameObject); 
        }

        DontDestroyOnLoad(gameObject);
    }

    private void Start()
    {
        UpdateGameState(GameState.Game);
    }

    public float GetCrackGameProgress()
    {
        return CrackJamProgress;
    }

    public void SetCrackGameProgress(float value)
    {
        // Adds to the running total: starting from 0.3, two calls with 0.1 give 0.5.
        CrackJamProgress += value;
    }

    public void UpdateGameState(GameState newState)
    {
        state = newState;

        switch (newState)
        {
            case GameState.MainMenu:
                HandleMainMenu();
                break;
            case GameState.Game:
                HandleGame();
                break;
            case GameState.MissionInProgress:
                HandleMissionInProgress();
                break;
            case GameState.Pause:
                HandlePause();
                break;
            case GameState.LevelFinished:
                HandleLevelFinished();
                break;
            case GameState.MiniGame:
                HandleMiniGame();
                break;
            default:
                // A value outside GameState, such as a cast integer, throws here after state was
                // already set, and no event is raised.
                throw new ArgumentOutOfRangeException(nameof(newState), newState, null);
        }

        OnGameStateChanged?.Invoke(newState); 
    }

    private void HandleMainMenu()
    {
        CursorManager.ShowCursor();
        CrackJamProgress = 0;
    }

    private void HandleGame()
    {
        CursorManager.HideCursor();
        // Needs an object tagged Player that has a Player component.
        player = GameObject.FindGameObjectWithTag("Player").GetComponent<Player>();
    }

    private void HandleMissionInProgress()
    {

    }

    private void HandlePause()
    {
    }

    private void HandleLevelFinished()
    {
    }

    private void HandleMiniGame()
    {
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}

/// <summary>
/// The states UpdateGameState handles; each value has its own case there.
/// </summary>
public enum GameState
{
    MainMenu,
    Game,
    MissionInProgress,
    Pause,
    LevelFinished,
    MiniGame
}
