/*
 * Typing minigame quest. On entry it stops the player from moving, turning and kicking, and shows
 * a random joke. Each tick reads the first key pressed that frame, and a key matching the next
 * character advances the cursor. The display colours typed, next and remaining text. After a joke
 * is fully typed it picks another until currentIteration reaches MaxIterationCount, then finishes
 * the quest. OnFinishQuest gives back player control and hides the text.
 */
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.InputSystem;

public class JokeQuest : Quest
{
    [SerializeField] private List<string> jokes = new List<string>();
    private Player player;
    private List<char> guessedLetters = new List<char>();
    private bool questStarted;
    private string randString;
    private char guessedLetter;
    private int currentStringIndex = 0;
    [SerializeField] private TextMeshProUGUI text;
    private string pickedString;
    
    private void Start()
    {
        player = FindFirstObjectByType<Player>();
    }

    public int MaxIterationCount;
    public int currentIteration;

    public override void OnEnterQuest()
    {
        base.OnEnterQuest();
        Debug.Log("start" + base.name);
        player.CanKick = false;
        player.CanMove = false;
        player.CanTurn = false;
        questStarted = true;
        text.gameObject.SetActive(true);
        PickNewString();
    }    

    private void PickNewString()
    {
        pickedString = RandString();
        ShowInterpretatedText();
    }

    private void ShowInterpretatedText()
    {
        // Example: "abc" with index 1 shows "a" blue, "b" green and "c" grey. Once the index
        // equals the length, the next-letter and rest parts stay empty.
        string interpertedText = pickedString.Substring(0, currentStringIndex);
        string nextLetter = "";
        string restOfText = "";
        if (currentStringIndex <= pickedString.Length - 1)
        {
            nextLetter = pickedString.Substring(currentStringIndex, 1);
            restOfText = pickedString.Substring(currentStringIndex + 1);
        }

        text.text = $"<color=blue>{interpertedText}</color><color=green>{nextLetter}</color><color=#808080>{restOfText}</color>";
    }

    public override void OnFinishQuest()
    {
        base.OnFinishQuest();
        Debug.Log("finish" + base.name);
        player.CanTurn = true;
        player.CanKick = true;
        player.CanMove = true;
        text.text = "";
        text.gameObject.SetActive(false);
    }

    private void Guessed()
    {

        guessedLetters.Add(guessedLetter);
        currentStringIndex++;
        ShowInterpretatedText();
        // With MaxIterationCount 2 and currentIteration starting at 0, the first two completed
        // jokes each pick a new one. The third finishes the quest, so three jokes are typed in
        // total.
        if (currentStringIndex >= pickedString.Length)
        {
            if(currentIteration < MaxIterationCount)
            {
                PickNewString();
            }
            else
            {
                QuestManager.Instance.FinishCurrentQuest();
            }
            currentIteration++;
        }
    }

    private string RandString()
    {
        currentStringIndex = 0;
        // Random.Range with ints excludes the upper bound, so any index in the list can be picked.
        // The list needs at least one joke.
        return jokes[Random.Range(0, jokes.Count)];
    }

    public override void OnQuestTick()
    {
        base.OnQuestTick();

        Debug.Log("update" + base.name);

        CheckKeyboard();
    }

    private void TryKey(string input)
    {
        // Lower-cases the key so it matches lowercase text; uppercase letters in a joke cannot be
        // typed. The Space key types a space.
        input = input == "Space" ? " " : input.ToLower();
        // Only the first character of the key's display name is compared, so a multi-letter name
        // such as "Enter" counts as its first letter in lowercase.
        if (questStarted && input.ToCharArray()[0] == pickedString.ElementAt(currentStringIndex))
        {
            Debug.LogError("goof");
            Guessed();
        }
    }

    private string CheckKeyboard()
    {
        string letter = "";
        foreach (var key in Keyboard.current.allKeys)
        {
            // The loop stops at the first pressed key, so at most one key is handled per frame.
            if (key.wasPressedThisFrame)
            {
                letter = key.displayName;
                TryKey(letter);
                break;
            }
        }
        return letter;
    }
}
