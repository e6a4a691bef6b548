/*
 * Runs the in-game phone as a singleton: it counts down the level timer, slides in timed info and
 * quest notifications, opens and closes the phone UI with tweened animations, and keeps the quest
 * and message logs. SetUp must run before the countdown starts. ResetLostTimeFromMistakes decides
 * per level whether the timer runs and stores the level that OutOfTime later updates. Update
 * drives the countdown, announces remaining-minute checkpoints through ShowInfoNotification and,
 * once time is below zero, hands off to a dialog whose end loads the fail scene. Delayed work such
 * as hiding panels and re-allowing toggles is scheduled with Invoke.
 */
using DG.Tweening;

using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class PhoneManager : MonoBehaviour
{
    private static PhoneManager instance;
    public static PhoneManager Instance { get => instance; }

    [SerializeField]private Button phoneIconButton;
    [SerializeField]private GameObject phoneUI;
    [SerializeField]private CanvasGroup phoneUICanvasGroup;
    [SerializeField]private GameObject phoneUiContent;
    [SerializeField]private float phoneAnimationTime;
    [SerializeField]private GameObject closePhoneTip;

    [Header("Views")]
    [SerializeField]private TextMeshProUGUI viewHeader;
    [SerializeField]private List<GameObject> phoneViews;
    [SerializeField]private List<string> phoneViewsHeaders;
    [SerializeField] private List<LocalizedString> localizedphoneViewsHeaders;

    [Header("Timer")]
    [SerializeField]private TextMeshProUGUI timerDisplay;
    [SerializeField]private RectTransform timeNotificationPanel;

    [Header("Quest Notification")]
    [SerializeField]private TextMeshProUGUI currentQuestDisplay;
    [SerializeField] private RectTransform questNotificationPanel;
    [SerializeField] private CanvasGroup questNotificationInfoCanvasGroup;

    [Header("Notification info")]
    [SerializeField]private Color goodColor;
    [SerializeField]private Color badColor;

    [SerializeField]private TextMeshProUGUI notificationInfoDisplay;
    [SerializeField] private CanvasGroup notificationInfoCanvasGroup;
    [SerializeField]private Image notificationInfoPanel;

    [Header("Quest log view")]
    [SerializeField]private Transform questLogParent;
    [SerializeField]private TextMeshProUGUI questTextPrefab;
    [SerializeField]private GameObject hintPanel;
    [SerializeField]private TextMeshProUGUI hintText;
    [SerializeField]private GameObject hintButton;
    [SerializeField]private GameObject questNotificationDisplay;

    [Header("Message view")]
    [SerializeField]private GameObject messageNotificationDisplay;
    [SerializeField]private Transform messageLogParent;
    [SerializeField]private PhoneMessage messagePrefab;
    //Notification Alert
    [Header("Notification Alert")]
    [SerializeField]private RectTransform phoneAlertNotificationPanel;

    [Space(10)]
    [SerializeField]private List<Sprite> characterIcons;

    [SerializeField] private GameObject pausePanel;

    [Space(5)]
    //Audio stuff
    [SerializeField]private AudioClip questCompletedAudio;
    [SerializeField] private AudioClip loseTimeAudio;
    [SerializeField] private AudioSource audioSource;

    [SerializeField]private DialogContainer outOfTimeDialog;

    private bool isPhoneUiActive;
    /// <summary>
    /// True while an unread message is pending; set by SendNewMessageToPhone and cleared when the
    /// messages view (index 1) is opened.
    /// </summary>
    private bool isNotificationOn;
    //time
    private float timeInSeconds;
    [HideInInspector] public UnityEvent OnPhoneCloseEvent;
    [HideInInspector] public UnityEvent OnPhoneOpenEvent;
    [HideInInspector] public UnityEvent OnTimeRanOutEvent;

    /// <summary>
    /// Quest log rows keyed by QuestID, filled by AddNewQuest, recoloured by OnQuestComplete and
    /// destroyed by ClearQuestLog.
    /// </summary>
    private Dictionary<int, TextMeshProUGUI> questLog = new Dictionary<int, TextMeshProUGUI>();
    private Vector3 originalScale;
    /// <summary>
    /// Cleared while a toggle animation plays and set back by ReadyPhoneToggle after
    /// phoneAnimationTime, so TogglePhone ignores presses mid-animation.
    /// </summary>
    private bool canToggle = true;

    /// <summary>
    /// Minute marks announced in this order; timeCheckIndex points at the next one and
    /// nextTimeCheck holds its value. Only the entry at the current index is compared, so the marks
    /// fire strictly in sequence.
    /// </summary>
    private List<int> timeChecks = new List<int>() { 30,20,15,10,5,2,1 };
    private int timeCheckIndex;
    private int nextTimeCheck;

    private void Awake()
    {
        // A second instance destroys its own GameObject, so the first one stays the instance other
        // scripts reach.
        if(instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    private bool setUpDone = false;

    private Puzzle activePuzzle;

    private bool needsToSeeNotifications;

    public bool HaveSeenNewMessage { get => !isNotificationOn; }
    public float TimeLeftInSeconds { get => timeInSeconds;}

    private bool isTimeStillRunning;
    private bool allTimeChecksDone;

    private float timeLostFromMistakes = 0;

    public float TimeLostFromMistakes { get => timeLostFromMistakes;}

    private Level levelRef;

    /// <summary>
    /// Resumes the countdown from the time and checkpoint index saved in GameData, hides the info
    /// text, and parks both notification panels off-screen at x = -400. It also records the alert
    /// panel's scale, which ShowPhoneNotification pulses around.
    /// </summary>
    public void SetUp()
    {
        isTimeStillRunning = true;

        timeInSeconds = GameData.LastLevelTime;
        timeCheckIndex = GameData.LastTimeCheckIndex;
        nextTimeCheck = timeChecks[timeCheckIndex];

        notificationInfoCanvasGroup.alpha = 0;

        timeNotificationPanel.anchoredPosition = new Vector3(-400, timeNotificationPanel.anchoredPosition.y,0);
        questNotificationPanel.anchoredPosition = new Vector3(-400, questNotificationPanel.anchoredPosition.y,0);

        originalScale = phoneAlertNotificationPanel.transform.localScale;

        setUpDone = true;
    }

    /// <summary>
    /// Turns the countdown off and hides the timer's parent object; Update returns early while
    /// useTimer is false.
    /// </summary>
    public void StopTimer()
    {
        useTimer = false;
        timerDisplay.transform.parent.gameObject.SetActive(false);
    }

    /// <summary>
    /// Three gates must all pass: the timer has not already run out, SetUp has run, and the level
    /// uses a timer. Because Time.deltaTime is 0 while PauseGame holds Time.timeScale at 0, the
    /// countdown also stops during pause.
    /// </summary>
    private void Update()
    {
        //stop timer thingy when not set up in scene.
        if (!isTimeStillRunning)
            return;

        if (!setUpDone)
            return;

        if(!useTimer)
            return;

        // Checked before subtracting, so the run-out path fires on the first frame after time
        // drops below zero. Clearing isTimeStillRunning makes it happen only once.
        if (timeInSeconds < 0)
        {
            isTimeStillRunning = false;
            OnTimeRanOutEvent?.Invoke();
            OutOfTime();
            return;
        }

        timeInSeconds -= Time.deltaTime;

        //Time stuff
        int timeInSecondsRounded = (int)timeInSeconds;
      
        int minutes = timeInSecondsRounded / 60;
        int seconds = timeInSecondsRounded - (minutes * 60);
        timerDisplay.text = minutes.ToString("D2") + ":" + seconds.ToString("D2");

        if (allTimeChecksDone)
            return;

        // A checkpoint fires when the whole minutes left plus one equals it, meaning time has just
        // dropped below that many minutes. At 1799.5 seconds, minutes is 29 and 29 + 1 = 30
        // matches the first entry. The next check then becomes 20, reached below 1200 seconds.
        if (minutes + 1 == nextTimeCheck)
        {
            if(nextTimeCheck == 1)
            {
                ShowInfoNotification(false, nextTimeCheck + " Minute remaining!");
            }
            else
            {
                ShowInfoNotification(false, nextTimeCheck + " Minutes remaining!");
            }

            // After the last entry (1 minute) fires, the index passes the end, allTimeChecksDone
            // stops further checks, and the return skips saving the index to GameData.
            timeCheckIndex++;
            if(timeCheckIndex >= timeChecks.Count)
            {
                allTimeChecksDone = true;
                return;
            }
            nextTimeCheck = timeChecks[timeCheckIndex];

            GameData.LastTimeCheckIndex = timeCheckIndex;
        }
    }

    /// <summary>
    /// Updates the level's track log, deactivates the security cameras if that manager exists,
    /// hides the phone and plays the out-of-time dialog. All existing listeners on the dialog-done
    /// event are removed first, so finishing this dialog calls only TimeRanOutEnd.
    /// </summary>
    private void OutOfTime()
    {
        levelRef.UpdateTrackLog();

        if (SecurityCameraManager.Instance != null)
            SecurityCameraManager.Instance.Deactivate();

        HidePhoneUI();

        DialogManager.Instance.OnDialogDoneEvent.RemoveAllListeners();
        DialogManager.Instance.OnDialogDoneEvent.AddListener(TimeRanOutEnd);
        DialogManager.Instance.StartNewDialog(outOfTimeDialog, true);

    }


    /// <summary>
    /// Locks player control, fades the screen, flags the run-out in GameData and loads the fail
    /// scene two seconds later through Invoke.
    /// </summary>
    public void TimeRanOutEnd()
    {
        PlayerData.Instance.TogglePlayerController(false);
        PlayerData.Instance.DoFadeIn();
        GameData.RanOutOfTime = true;
        Invoke(nameof(LoadEndScene_FAIL), 2);
    }

    private void LoadEndScene_FAIL()
    {
        SceneManager.LoadScene("BadEndingVideo");
    }

    /// <summary>
    /// Called per level: stores the level for OutOfTime, zeroes the mistake penalty total, and
    /// turns the timer and its display on or off according to the level's UseTimer.
    /// </summary>
    public void ResetLostTimeFromMistakes(Level level_ref)
    {
        levelRef = level_ref;
        timeLostFromMistakes = 0;

        if (!level_ref.UseTimer)
        {
            StopTimer();
            return;
        }

        useTimer = true;
        timerDisplay.transform.parent.gameObject.SetActive(true);
    }

    private bool useTimer;
    /// <summary>
    /// Subtracts the penalty from the remaining time and adds it to the running total, then plays
    /// the penalty sound and shows a bad-coloured notice.
    /// </summary>
    public void LoseTime(float seconds)
    {
        timeInSeconds -= seconds;
        timeLostFromMistakes += seconds;
        audioSource.PlayOneShot(loseTimeAudio);
        ShowInfoNotification(false, "-1 Minute");
    }

    /// <summary>
    /// Uses the same whole-second minutes:seconds formatting as the Update display, computed from
    /// the current remaining time.
    /// </summary>
    public string GetCurrentTime()
    {
        //Time stuff
        int timeInSecondsRounded = (int)timeInSeconds;

        int minutes = timeInSecondsRounded / 60;
        int seconds = timeInSecondsRounded - (minutes * 60);

        return minutes.ToString("D2") + ":" + seconds.ToString("D2");
    }

    /// <summary>
    /// Shares timeNotificationPanel with the timer checkpoints. The panel slides from x = -400 to 0
    /// and the text fades in over one second. Cancelling the pending hide before scheduling a new
    /// one means each call restarts the four-second display.
    /// </summary>
    public void ShowInfoNotification(bool isGood,string textToShow)
    {
        if (isGood) 
            notificationInfoPanel.color = goodColor;
        else
            notificationInfoPanel.color = badColor;
        
        notificationInfoDisplay.text = textToShow;

        notificationInfoCanvasGroup.alpha = 0;
        timeNotificationPanel.DOAnchorPos(new Vector2(0, timeNotificationPanel.anchoredPosition.y), 1);
        notificationInfoCanvasGroup.DOFade(1, 1);

        CancelInvoke(nameof(HideInfoNotidication));
        Invoke(nameof(HideInfoNotidication), 4f);
    }

    /// <summary>
    /// Reverses ShowInfoNotification: the panel slides back to x = -400 and fades out over one
    /// second.
    /// </summary>
    private void HideInfoNotidication()
    {
        notificationInfoCanvasGroup.alpha = 1;
        timeNotificationPanel.DOAnchorPos(new Vector2(-400, timeNotificationPanel.anchoredPosition.y), 1);
        notificationInfoCanvasGroup.DOFade(0, 1);
    }

    /// <summary>
    /// Uses the same slide, fade and restartable four-second hide as ShowInfoNotification, on the
    /// quest panel, and also plays the quest-completed sound.
    /// </summary>
    public void ShowQuestUpdateNotification()
    {
        questNotificationInfoCanvasGroup.alpha = 0;
        questNotificationPanel.DOAnchorPos(new Vector2(0, questNotificationPanel.anchoredPosition.y), 1);
        questNotificationInfoCanvasGroup.DOFade(1, 1);
        audioSource.PlayOneShot(questCompletedAudio);

        CancelInvoke(nameof(HideQuestNotidication));
        Invoke(nameof(HideQuestNotidication), 4f);
    }

    private void HideQuestNotidication()
    {
        questNotificationInfoCanvasGroup.alpha = 1;
        questNotificationPanel.DOAnchorPos(new Vector2(-400, questNotificationPanel.anchoredPosition.y), 1);
        questNotificationInfoCanvasGroup.DOFade(0, 1);
    }

    /// <summary>
    /// Flips the phone between open and closed. canToggle is cleared at once and restored by
    /// ReadyPhoneToggle after phoneAnimationTime, so repeated presses during the tween are ignored.
    /// </summary>
    public void TogglePhone()
    {
        if (!canToggle)
            return;
        canToggle = false;

        isPhoneUiActive = !isPhoneUiActive;
        AudioManager.Instance.PlayUiClick();

        if (isPhoneUiActive)
        {
            // Opening switches input to the UI map and hides the pulsing alert. It always starts
            // on view 0, with its localized header and the hint button shown.
            InputManager.Instance.ToggleInputMap(InputMapType.UI);
            closePhoneTip.SetActive(true);
            OnPhoneOpenEvent?.Invoke();
            phoneAlertNotificationPanel.gameObject.SetActive(false);
            phoneUI.SetActive(true);
            foreach (var view in phoneViews)
            {
                view.SetActive(false);
            }
            phoneViews[0].SetActive(true);
            hintButton.SetActive(true);
            viewHeader.text = localizedphoneViewsHeaders[0].GetLocalizedString();

            questNotificationDisplay.SetActive(false);

            //Animation
            phoneUICanvasGroup.alpha = 0;
            phoneUICanvasGroup.DOFade(1, phoneAnimationTime);
            phoneUiContent.transform.localScale = Vector3.zero;
            phoneUiContent.transform.DOScale(Vector3.one, phoneAnimationTime).SetEase(Ease.OutBack);
        }
        else
        {
            // Closing hides the hint, returns input to gameplay and plays the reverse animation.
            // phoneUI is only deactivated by HidePhoneUI once the animation time has passed, so
            // the fade stays visible.
            HideHint();

            closePhoneTip.SetActive(false);
            InputManager.Instance.ToggleInputMap(InputMapType.Gameplay);
            OnPhoneCloseEvent?.Invoke();
            //animation
            phoneUICanvasGroup.alpha = 1;
            phoneUICanvasGroup.DOFade(0, phoneAnimationTime);
            phoneUiContent.transform.localScale = Vector3.one;
            phoneUiContent.transform.DOScale(Vector3.zero, phoneAnimationTime).SetEase(Ease.InBack);
            Invoke(nameof(HidePhoneUI), phoneAnimationTime);
        }

        //End
        Invoke(nameof(ReadyPhoneToggle), phoneAnimationTime); //hack fix, waiting time for animation to finish.
    }

    private void HidePhoneUI()
    {
        phoneUI.SetActive(false);
    }

    private void ReadyPhoneToggle()
    {
        canToggle = true;
    }

    public void TogglePhoneButton(bool value)
    {
        phoneIconButton.interactable = value;
    }

    /// <summary>
    /// Disables the phone icon button until OnReadMessage re-enables it.
    /// </summary>
    public void CantClosePhoneUntilNotifictioHaveBeenSeen()
    {
        needsToSeeNotifications = true;
        TogglePhoneButton(false);
    }

    /// <summary>
    /// Re-enables the icon, clears the must-see flag and toggles the phone, closing it if it was
    /// open.
    /// </summary>
    public void OnReadMessage()
    {
        phoneIconButton.interactable = true;
        needsToSeeNotifications = false;
        TogglePhone();
    }

    /// <summary>
    /// index must be valid in both phoneViews and localizedphoneViewsHeaders. HideHint also hides
    /// the hint button, so only the quest view (0) shows it again. Opening the messages view (1)
    /// clears the unread flag and its badge.
    /// </summary>
    public void ChangePhoneView(int index) //0 Quest,1 Messages,2 Map,3Settings
    {
        foreach (var view in phoneViews)
        {
            view.SetActive(false);
        }

        phoneViews[index].SetActive(true);
        viewHeader.text = localizedphoneViewsHeaders[index].GetLocalizedString();
        HideHint();
        AudioManager.Instance.PlayUiClick();
        if (index == 0)
        {
            hintButton.SetActive(true);
        }
        else if (index == 1 && isNotificationOn)
        {
            isNotificationOn = false;
            messageNotificationDisplay.SetActive(false);
        }

        //end
        switch (index)
        {
            case 0: //quest
                break;
            case 1: //messages
                break;
            case 2: //map
                break;
            case 3: //Settings 
                break;

            default:
                break;
        }
    }

    /// <summary>
    /// Only the first message while none is unread shows the badge and the pulsing alert, and only
    /// when the phone is closed. The flag is set either way, so later messages add log entries and
    /// the New message! notice without restarting the alert.
    /// </summary>
    public void SendNewMessageToPhone(string textMessage,DialogContainer dialog)
    {
        if (!isNotificationOn)
        {
            if (!isPhoneUiActive)
            {
                messageNotificationDisplay.SetActive(true);
                ShowPhoneNotification();
            }
           
            isNotificationOn = true;
        }

        ShowInfoNotification(true,"New message!");

        // Create and instantiate a new message in the phone message log.
        PhoneMessage newMessage = Instantiate(messagePrefab, messageLogParent);
        newMessage.gameObject.SetActive(true);
        // Every message uses the first character icon, so characterIcons needs at least one entry.
        newMessage.SetUp(characterIcons[0], textMessage,dialog);
    }

    public void ClearQuestLog()
    {
        if(questLog.Count > 0)
        {
            foreach (var quest in questLog)
            {
                Destroy(quest.Value.gameObject);
            }
            questLog.Clear();
        }
    }


    /// <summary>
    /// Shows the quest name as the current quest and adds a "- name" row to the log. It replaces
    /// the hint with this quest's hint, or with No hint! when that is null or empty. QuestID goes
    /// in with Dictionary.Add, so adding the same ID twice throws.
    /// </summary>
    public void AddNewQuest(Quest quest)
    {
        // Update the current quest instruction.
        currentQuestDisplay.text = quest.QuestName;

        // Create and instantiate a new entry in the phone quest log.
        TextMeshProUGUI newTextObject = Instantiate(questTextPrefab, questLogParent);
        newTextObject.gameObject.SetActive(true);
        newTextObject.text = "- " + quest.QuestName;
        questLog.Add(quest.QuestID, newTextObject);

        //Update hint
        string hintInfo = quest.HintText;
        if (string.IsNullOrEmpty(hintInfo)) hintInfo = "No hint!";

        hintText.text = hintInfo;
    }

    /// <summary>
    /// Skipped if the alert is already showing, so its pulse is not restarted. Otherwise it resets
    /// to the scale captured in SetUp, kills old tweens, and pulses endlessly (-1 loops, yoyo)
    /// between that scale and 1.1 times it. TogglePhone deactivates it when the phone opens.
    /// </summary>
    private void ShowPhoneNotification()
    {
        if (phoneAlertNotificationPanel.gameObject.activeInHierarchy) return;

        phoneAlertNotificationPanel.gameObject.SetActive(true);

        phoneAlertNotificationPanel.transform.localScale = originalScale;

        phoneAlertNotificationPanel.transform.DOKill();

        phoneAlertNotificationPanel.transform.DOScale(originalScale * 1.1f, 1).SetEase(Ease.InOutSine).SetLoops(-1, LoopType.Yoyo);
    }

    /// <summary>
    /// The ID must have been added by AddNewQuest; the dictionary indexer throws for an unknown
    /// key.
    /// </summary>
    public void OnQuestComplete(int questID)
    {
        ShowQuestUpdateNotification();
        questLog[questID].color = Color.green;
    }

    public void ShowHint()
    {
        AudioManager.Instance.PlayUiClick();
        hintPanel.SetActive(true);
    }

    public void HideHint()
    {
        hintButton.SetActive(false);
        hintPanel.SetActive(false);
    }

    public void SetActivePuzzle(Puzzle puzzle)
    {
        activePuzzle = puzzle;
    }

    public void RemoveActivePuzzle()
    {
        activePuzzle = null;
    }


    /// <summary>
    /// Setting Time.timeScale to 0 freezes the timer. Invoke calls and these tweens run on scaled
    /// time by default, so scheduled hides also wait until UnPauseGame restores 1.
    /// </summary>
    public void PauseGame()
    {
        AudioManager.Instance.PlayUiClick();
        pausePanel.SetActive(true);
        Time.timeScale = 0;
    }

    public void UnPauseGame()
    {
        Time.timeScale= 1;
        AudioManager.Instance.PlayUiClick();
        pausePanel.SetActive(false);
    }
}
