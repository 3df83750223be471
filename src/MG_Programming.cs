using TMPro;
using UnityEngine;

/// <summary>
/// The programming mini game: each key press shows a few more characters of the code.
/// </summary>
public class MG_Programming : MonoBehaviour
{
    [SerializeField, TextArea] private string code;
    [SerializeField] private TMP_Text codeText;
    [SerializeField] private int charactersPerPress = 8;
    private int shownCharacters;

    /// <summary>
    /// Returns the part of the code shown, exactly 1 once all of it is.
    /// </summary>
    public float UpdateText()
    {
        shownCharacters = Mathf.Min(shownCharacters + charactersPerPress, code.Length);
        codeText.text = code.Substring(0, shownCharacters);
        return (float)shownCharacters / code.Length;
    }
}
