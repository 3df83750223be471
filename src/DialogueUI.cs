/*
 * Shows a message with a DOTween sequence: fade in, hold for onScreenTime, fade out, then
 * deactivate the group and clear the text. With the default 0.5-second fades and 3 seconds on
 * screen, the sequence takes 4 seconds.
 */
using TMPro;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class DialogueUI : MonoBehaviour
{
    public TextMeshProUGUI textMeshProUGUI;
    public CanvasGroup canvasGroup;

    public float fadeInOutTime = 0.5f;

    public void ShowDialogue(string message, float onScreenTime)
    {
        Sequence s = DOTween.Sequence();
        canvasGroup.gameObject.SetActive(true);
        textMeshProUGUI.text = message;
        s.Append(canvasGroup.DOFade(1, fadeInOutTime));
        s.AppendInterval(onScreenTime);
        s.Append(canvasGroup.DOFade(0, fadeInOutTime));
        s.OnComplete(() =>
        {
            canvasGroup.gameObject.SetActive(false);
            textMeshProUGUI.text = "";
        });
    }
    
}
