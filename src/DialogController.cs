/*
 * Shows one line from a DialogSO with a typewriter effect, then hides it after a delay. ShowDialog
 * picks the line, makes the canvas visible and resets the reveal. Update grows dialogFill from 0
 * to 1 at textSpeed per second, revealing that fraction of the characters. Only once the line is
 * complete does it count textTimer down, and it hides the canvas when the timer runs out. The
 * child CanvasGroup and TextMeshProUGUI are found in Awake and must exist.
 */
using TMPro;
using UnityEngine;

public class DialogController : MonoBehaviour
{
    public DialogSO dialogsInfo;
    public float textSpeed = 1f;
    public float textDisappearTimeS = 5f;
    public bool dialogsChained = false;

    private CanvasGroup dialogCanvasGroup;
    private TextMeshProUGUI dialogText;

    /// <summary>
    /// Seconds left before the line hides; Update does nothing while this is zero or less.
    /// </summary>
    private float textTimer;
    /// <summary>
    /// Fraction of the current line shown, from 0 to 1.
    /// </summary>
    private float dialogFill = 0f;
    private int currentDialogId = 0;

    private void Awake()
    {
        dialogCanvasGroup = GetComponentInChildren<CanvasGroup>();
        dialogText = GetComponentInChildren<TextMeshProUGUI>();

        if (dialogCanvasGroup == null)
        {
            Debug.LogError("CanvasGorup not found");
        }
        if (dialogText == null)
        {
            Debug.LogError("TextMeshProUGUI not found");
        }
    }

    private void Start()
    {
        dialogCanvasGroup.alpha = 0f;
        if (dialogsInfo.dialogs.Length == 0)
        {
            Debug.Log("No NPC dialogs available");
        }
    }

    private void Update()
    {
        if(textTimer > 0f)
        {
            if(dialogFill < 1)
            {
                UpdateDialogFill();
            }
            else
            {
                // The countdown starts only after the full line is visible, so time on screen is
                // reveal time plus textDisappearTimeS.
                textTimer -= Time.deltaTime;
            }

            if (textTimer < 0f)
            {
                textTimer = 0f;
                dialogCanvasGroup.alpha = 0f;
            }
        }
    }

    private void UpdateDialogFill()
    {
        // An invalid id hides the dialog and stops the timer instead of indexing past the array.
        if (currentDialogId < 0 || currentDialogId >= dialogsInfo.dialogs.Length)
        {
            Debug.Log("CurrentDIalogId out of bounds!");
            textTimer = 0f;
            dialogCanvasGroup.alpha = 0f;
            return;
        }

        if(dialogFill < 1)
        {
            dialogFill += textSpeed * Time.deltaTime;
            if(dialogFill > 1f)
            {
                dialogFill = 1f;
            }

            string currentDialog = dialogsInfo.dialogs[currentDialogId];
            // Example: with textSpeed 1 and a 20-character line, after 0.5 seconds dialogFill is
            // 0.5 and the first 10 characters show; the cast truncates toward zero.
            string partialDialog = currentDialog.Substring(0, (int)(dialogFill * currentDialog.Length));
            dialogText.text = partialDialog;
        }
    }

    public void ShowDialog(int id)
    {
        currentDialogId = id;
        dialogCanvasGroup.alpha = 1f;
        textTimer = textDisappearTimeS;
        dialogFill = 0f;
    }

    /// <summary>
    /// Lets the first line be shown from the component's context menu in the editor.
    /// </summary>
    [ContextMenu("ShowDialog-0")]
    void ShowDialog0()
    {
        ShowDialog(0);
    }
}
