/*
 * Controls the full-screen fade overlay. At start it waits for any keyboard key, then fades the
 * overlay out. It also listens to CrackJam's completion. Once progress reaches 0.96, it waits 5
 * real-time seconds, swaps in the end-game sprite, fades to black and quits 4 seconds later.
 * Real-time waits are not affected by the time scale.
 */
using System.Collections;
using DG.Tweening;
using UnityEngine;
using UnityEngine.InputSystem;
using UnityEngine.UI;

public class FadeOutScript : MonoBehaviour
{
    public static FadeOutScript Instance;
    public CanvasGroup cg;
    public float fadeoutTime = 1.0f;
    public Sprite endGameSprite;
    public Image endGameImage;


    void Awake()
    {
        Instance = this;
    }

    void Start()
    {
        CrackJam.Instance.OnGameCompletionChanged += ShowEnd;
        StartCoroutine(DelayedStart());
    }

    void ShowEnd(float progress)
    {
        const float maxProgress = 0.96f;
        if (progress >= maxProgress)
        {
            StartCoroutine(DelayedEnd());
        }
    }

    public void DOFade(bool toBlack)
    {
        // Alpha 1 covers the screen and 0 uncovers it, over fadeoutTime seconds.
        cg.DOFade(toBlack ? 1 : 0, fadeoutTime);
    }

    public IEnumerator DelayedEnd()
    {
        yield return new WaitForSecondsRealtime(5);
        ShowEnd();
        yield return new WaitForSecondsRealtime(4);
        Application.Quit();
    }

    public IEnumerator DelayedStart()
    {
        bool pressed = false;
        
        // Checks every key each frame and yields once per frame until a key was pressed that
        // frame.
        while (!pressed)
        {
            foreach (var key in Keyboard.current.allKeys)
            {
                if (key.wasPressedThisFrame)
                {
                    pressed = true;
                }
            }

            yield return null;
        }
        
        DOFade(false);
    }

    public void ShowEnd()
    {
        endGameImage.sprite = endGameSprite;
        DOFade(true);
    }

    private void OnDestroy()
    {
        CrackJam.Instance.OnGameCompletionChanged -= ShowEnd;
    }
}
