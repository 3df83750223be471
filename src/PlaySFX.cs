/*
 * Forwards one-shot, loop-start and loop-stop requests for the serialized sfxName to the
 * SoundManager singleton, so callers need no reference to it.
 */
using UnityEngine;

public class PlaySFX : MonoBehaviour
{
    [SerializeField] private string sfxName;

    public void PlayOneShot()
    {
        SoundManager.Instance.PlaySFXOneShot(sfxName);
    }

    public void PlayLoop()
    {
        SoundManager.Instance.PlaySFXLoop(sfxName);
    }

    public void StopLoop()
    {
        SoundManager.Instance.StopSFXLoop(sfxName);
    }
}
