/*
 * Drives a sequence of yoga poses from a button. Each press adds yogaIncrement to yogaProgress,
 * which drains by yogaDecrement per second and is clamped at 0. Progress moves the first two
 * poses' objects between their start and end points and spins the third pose's object around x.
 * When progress reaches 1, a coroutine lets it drain to 0 while input is ignored, then advances
 * the pose; passing the third pose raises OnYogaEnd. Poses are indexed 0 to 2, so yogaPoses needs
 * at least three entries.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.InputSystem;

public class YogaManager : MonoBehaviour
{
    [Serializable]
    public class YogaPose
    {
        public GameObject overallGo;
        public GameObject toStretchObj;
        public Transform startPos;
        public Transform endPos;
    }

    public InputAction yogaInputAction;
    public float yogaProgress;
    public List<YogaPose> yogaPoses = new List<YogaPose>();
    public int currentPose;
    public float yogaDecrement;
    public float yogaIncrement;

    public static Action OnYogaEnd;

    private Coroutine coroutine;
    private Vector3 startRot;
    private float configuredDecrement;

    private void Start()
    {
        // Kept because pose transitions overwrite yogaDecrement, and GoToNextPose restores it from
        // here.
        configuredDecrement = yogaDecrement;
        yogaInputAction.Enable();

        yogaInputAction.performed += AddYogaRotation;
    }

    private void OnDestroy()
    {
        yogaInputAction.performed -= AddYogaRotation;
        yogaInputAction.Disable();
    }

    public void StartYoga()
    {
        currentPose = 0;
        ActivateStretchObj();
    }

    private void AddYogaRotation(InputAction.CallbackContext context)
    {
        if (coroutine == null)
        {
            yogaProgress += yogaIncrement;
        }
    }

    void Update()
    {
        if (currentPose >= yogaPoses.Count)
        {
            return;
        }
        yogaProgress -= yogaDecrement * Time.deltaTime;

        if (yogaProgress < 0)
        {
            yogaProgress = 0;
        }

        // At 1, progress drains at 0.6 per second, so about 1.7 s to reach 0, and then the next
        // pose starts with the configured drain.
        if (yogaProgress >= 1 && coroutine == null)
        {
            yogaDecrement = 0.6f;
            coroutine = StartCoroutine(GoToNextPose());
        }

        if (currentPose < 2)
        {
            // Lerp clamps its factor, so progress above 1 keeps the object at the end point.
            yogaPoses[currentPose].toStretchObj.transform.position = Vector3.Lerp(
                yogaPoses[currentPose].startPos.position,
                yogaPoses[currentPose].endPos.position,
                yogaProgress);
        }
        else
        {
            yogaPoses[currentPose].toStretchObj.transform.rotation = Quaternion.Euler(
                new Vector3(startRot.x + yogaProgress * 360, startRot.y, startRot.z));
        }
    }

    public System.Collections.IEnumerator GoToNextPose()
    {
        while (yogaProgress > 0)
        {
            yield return null;
        }
        coroutine = null;
        yogaDecrement = configuredDecrement;
        SetNextPos();
    }

    public void SetNextPos()
    {
        yogaPoses[currentPose].overallGo.SetActive(false);
        currentPose++;
        ActivateStretchObj();

    }

    private void ActivateStretchObj()
    {
        if (currentPose <= 2)
        {
            yogaPoses[currentPose].overallGo.SetActive(true);
            if (currentPose == 2)
            {
                // On the third pose nothing drains, and a full 360 degree turn at progress 1 takes
                // 50 presses of 0.02.
                yogaIncrement = 0.02f;
                yogaDecrement = 0;
                // Base rotation for the turn in Update, read once as the pose begins.
                startRot = yogaPoses[currentPose].toStretchObj.transform.rotation.eulerAngles;
            }
        }
        else
        {
            OnYogaEnd?.Invoke();
        }
    }
}
