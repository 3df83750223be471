/*
 * Writes instructions into a text label, taken either from a quest's questInstructions or from a
 * plain string. A null quest or null string clears the label.
 */
using TMPro;
using UnityEngine;

public class QuestInstructionsUI : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI instructionsText;

    public static QuestInstructionsUI Instance;

    private void Awake()
    {
        // The last instance to run Awake becomes the one Instance refers to.
        Instance = this;
    }

    public void SetInstructionsText(Quest quest = null)
    {
        if(quest != null)
        {
            instructionsText.text = quest.questInstructions;
        }
        else
        {
            instructionsText.text = "";
        }
    }
    public void SetInstructionsText(string instructions = "")
    {
        if(instructions != null)
        {
            instructionsText.text = instructions;
        }
        else
        {
            instructionsText.text = "";
        }
    }
}
