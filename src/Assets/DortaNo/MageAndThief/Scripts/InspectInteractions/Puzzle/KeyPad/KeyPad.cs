/*
 * Runs a numeric keypad puzzle. Each press records a digit, plays a click and animates that
 * digit's button, and ButtonPushed compares the digits once the tween ends and the entry is as
 * long as the code. canClick blocks presses while a button is animating and while the wrong-code
 * light is on, and codeEntered blocks them for good after success. A correct code logs the entry,
 * lights green, leaves the inspection after 1 s and fires OnCodeEnteredEvent at 1.5 s. A wrong
 * code logs the entry, costs 60 through PhoneManager.LoseTime, clears the input and lights red for
 * 1.4 s.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

[RequireComponent(typeof(AudioSource))]
public class KeyPad : MonoBehaviour
{
    [SerializeField] private string keyPadName;

    [SerializeField] private TMPro.TextMeshProUGUI codeDisplay;

    /// <summary>
    /// Split into digits in Start, so the code length is the number of characters in its decimal
    /// text.
    /// </summary>
    [SerializeField] private int correctCode;

    [Space(10)]

    [SerializeField] private List<Transform> keypadButtons;

    [Space(10)]

    [SerializeField] private MeshRenderer greenLightButton;
    [SerializeField] private GameObject greenLight;

    [SerializeField] private MeshRenderer redLightButton;
    [SerializeField] private GameObject redLight;

    [Space(10)]

    [SerializeField] private UnityEvent OnCodeEnteredEvent;

    [SerializeField] private InspectInteraction inspectInteraction;

    [SerializeField] private List<AudioClip> keyPressAudio;
    [SerializeField] private AudioClip correctCodeAudio;
    [SerializeField] private AudioClip wrongCodeAudio;

    private bool codeEntered;
    /// <summary>
    /// Set to false on each press and set back to true after the press animation if the code is
    /// still incomplete, or after the red light turns off, so presses cannot overlap.
    /// </summary>
    private bool canClick;

    private List<int> codeDigits;
    private List<int> enteredDigits;

    private AudioSource audioSource;

    private void Start()
    {
        codeDigits = new List<int>();
       
        enteredDigits = new List<int>();

        //Loop correct code and add digits to list, 2345 would add 4 digits [2 , 3, 4, 5]
        codeDigits.AddRange(correctCode.ToString().Select(o => Convert.ToInt32(o) - 48).ToList());

        audioSource = GetComponent<AudioSource>();

        canClick = true;
    }

    public void EnterNumber(int number)
    {
        if (codeEntered)
        {
            return;
        }

        if (!canClick)
        {
            return;
        }

        canClick = false;
        // The digit is recorded before the tween starts, so ButtonPushed already sees it when the
        // tween completes.
        enteredDigits.Add(number);

        Transform buttonTransform = keypadButtons[number];
        audioSource.PlayOneShot(keyPressAudio[UnityEngine.Random.Range(0, keyPressAudio.Count)]);

        // Stops any tween still running on this button before starting a new one.
        buttonTransform.DOKill();
        // Moves the button to -0.015 on local X and back (2 yoyo loops of 0.3 s each, about 0.6 s
        // in all), then checks the entry.
        buttonTransform.DOLocalMoveX(value: -0.015f, duration: 0.3f).SetEase(Ease.InCirc).SetLoops(2, LoopType.Yoyo).OnComplete(ButtonPushed);

        audioSource.Play();
    }

    private void ButtonPushed()
    {
        // Nothing is checked until as many digits as the code has are entered; with code 2345 the
        // fourth press triggers the comparison.
        if (enteredDigits.Count >= codeDigits.Count)
        {
            bool codeCorrect = true;

            int indexCounter = 0;
            string enteredCodeDebug = "";
            // Compares the digits position by position without stopping at a mismatch, and builds
            // the entered code as text for the log.
            foreach (int digit in enteredDigits)
            {
                enteredCodeDebug += digit.ToString();
                if (!Equals(digit, codeDigits[indexCounter]))
                {
                    codeCorrect = false;
                }

                indexCounter++;
            }

            if (codeCorrect)
            {
                string localizedLogText = LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_CorrectKeypadCode") + ": " + enteredCodeDebug;
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, localizedLogText, LogEntryDisplayType.Entry);

                CodeCorrect();
                return;
            }
            else
            {
                string localizedLogText = LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_WrongKeypadCode") + ": " + enteredCodeDebug;
                PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, localizedLogText, LogEntryDisplayType.Entry);

                PhoneManager.Instance.LoseTime(60);
                CodeWrong();
                return;
            }
        }

        // This is only reached while the entry is shorter than the code, and it re-enables input
        // for the next digit.
        canClick = true;
    }

    private void CodeCorrect()
    {
        // Makes EnterNumber ignore all later presses.
        codeEntered = true;

        Debug.Log("Correct code");

        audioSource.PlayOneShot(correctCodeAudio);
        greenLight.gameObject.SetActive(true);
        greenLightButton.material.EnableKeyword("_EMISSION");

        // Inspection exits after 1 s, and the code-entered event follows 0.5 s later.
        Invoke(nameof(ExitInspection), 1);

        Invoke(nameof(DoCodeEnteredEvent), 1.5f);
    }

    private void ExitInspection()
    {
        InspectionManager.Instance.ExitInspectInteraction(true);
    }

    private void DoCodeEnteredEvent()
    {
        OnCodeEnteredEvent?.Invoke();
    }

    private void CodeWrong()
    {
        // After a wrong attempt, entry starts again from an empty list.
        enteredDigits.Clear();

        Debug.Log("Wrong code");
        audioSource.PlayOneShot(wrongCodeAudio);
        redLight.gameObject.SetActive(true);

        redLightButton.material.EnableKeyword("_EMISSION");

        // Input stays blocked until the lights turn off 1.4 s later.
        Invoke(nameof(TurnOfLightButtons), 1.4f);
    }

    private void TurnOfLightButtons()
    {
        greenLight.gameObject.SetActive(false);
        greenLightButton.material.DisableKeyword("_EMISSION");

        redLight.gameObject.SetActive(false);
        redLightButton.material.DisableKeyword("_EMISSION");

        if (!codeEntered)
        {
            canClick = true;
        }
    }
}
