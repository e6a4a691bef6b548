/*
 * Drives the level's sequence by chaining dialogs to follow-up actions. Each step subscribes a
 * handler to the shared dialog-done event and starts a dialog. The handler removes itself, then
 * updates a quest, activates a trigger or starts a puzzle. SetUp links the key table inspection to
 * the first puzzle, OnLevelStart enables the captain trigger, and End logs the finished level
 * before completing it.
 */
using UnityEngine;

public class Level4 : Level
{
    [SerializeField] private Animator animator;

    #region INTERACTIONS

    [SerializeField] private InspectInteraction keyTableTrigger;

    [SerializeField] private InspectInteraction controlPanelTrigger;

    [SerializeField] private SimpleInteraction captainSpeakTrigger;

    #endregion

    #region DIALOG

    [SerializeField] private DialogContainer captainDialogIntro;

    [SerializeField] private DialogContainer captainReportStatus;

    [SerializeField] private DialogContainer securityPuzzleIntro;

    [SerializeField] private DialogContainer securityPuzzle2Intro;

    [SerializeField] private DialogContainer securityPuzzle3Intro;

    [SerializeField] private GameObject securityPuzzle2Button;

    [SerializeField] private GameObject securityPuzzle3Button;

    [SerializeField] private SimpleInteraction ebpExpertTrigger;

    [Space(10)]
    [SerializeField] private DialogContainer endDialog;

    #endregion

    [SerializeField] private SetUpManager setUpManager;

    public override void OnLevelCompleted()
    {
    }

    public void CaptainSpeaks()
    {
        // OnCaptainIntroDone removes itself; if it stayed registered it would run again whenever
        // the event is next raised.
        DialogManager.Instance.OnDialogDoneEvent.AddListener(OnCaptainIntroDone);

        DialogManager.Instance.StartNewDialog(captainDialogIntro, true);
    }

    private void OnCaptainIntroDone()
    {
        ebpExpertTrigger.Activate();

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(OnCaptainIntroDone);

        QuestManager.Instance.UpdateQuest(401);
        
    }

    public void GetCaptainFeedBack()
    {
        // The captain's status dialog leads straight into the indicator puzzle once it ends.
        DialogManager.Instance.OnDialogDoneEvent.AddListener(StartIndicatorPuzzle);

        DialogManager.Instance.StartNewDialog(captainReportStatus, true);
    }

    public void StartIndicatorPuzzle()
    {
        QuestManager.Instance.UpdateQuest(410);

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(StartIndicatorPuzzle);

        // Starts index 4 of the inherited puzzles list; the key table starts index 0.
        puzzles[4].StartPuzzle();
    }

    public override void OnLevelStart()
    {
        captainSpeakTrigger.Activate();

        // Invoke runs OpenElevator 1.5 seconds later, and the animator null check lets the level
        // run without an elevator animator.
        Invoke(nameof(OpenElevator), 1.5f);
    }

    private void OpenElevator()
    {
        if(animator != null)
            animator.SetTrigger("Activate");
    }

    private void StartKeyPuzzle()
    {
        // Removing the listener means only the first inspection of the key table starts the key
        // puzzle.
        keyTableTrigger.OnInspectEvent.RemoveListener(StartKeyPuzzle);

        puzzles[0].StartPuzzle();
    }

    public void StartSecurityRoomDialog()
    {
        DialogManager.Instance.OnDialogDoneEvent.AddListener(ActivateControlPanelTrigger);

        DialogManager.Instance.StartNewDialog(securityPuzzleIntro, true);
    }

    public void ActivateControlPanelTrigger()
    {
        QuestManager.Instance.UpdateQuest(405);

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(ActivateControlPanelTrigger);

        controlPanelTrigger.Activate();
    }

    public void StartSecurityRoom2Dialog()
    {
        DialogManager.Instance.OnDialogDoneEvent.AddListener(DoControlPanelInspection2);

        DialogManager.Instance.StartNewDialog(securityPuzzle2Intro, true);
    }

    public void StartSecurityRoom3Dialog()
    {
        DialogManager.Instance.OnDialogDoneEvent.AddListener(DoControlPanelInspection3);

        DialogManager.Instance.StartNewDialog(securityPuzzle3Intro, true);
    }

    public void DoControlPanelInspection2()
    {
        // The extra panel button is shown before the control panel inspection reopens, so it is
        // already visible on entry.
        securityPuzzle2Button.SetActive(true);

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(DoControlPanelInspection2);

        controlPanelTrigger.DoPrimary();

    }

    public void DoControlPanelInspection3()
    {
        securityPuzzle3Button.SetActive(true);

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(DoControlPanelInspection3);

        controlPanelTrigger.DoPrimary();
    }

    public void StartEndDialog()
    {
        DialogManager.Instance.OnDialogDoneEvent.AddListener(End);
            
        DialogManager.Instance.StartNewDialog(endDialog, true);
    }

    public void End()
    {

        // The log text comes from the TL_FinishedLevel entry of the TrackLog string table.
        PlayerTrackingLog.Instance.AddToPlayerLog(
                LogEntryType.Correct,
                UnityEngine.Localization.Settings.LocalizationSettings.StringDatabase.GetLocalizedString
                (
                    "TrackLog",
                    "TL_FinishedLevel"
                ),
                LogEntryDisplayType.Entry
            );

        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(End);

        CompleteLevel();
    }

    public override void SetUp()
    {
        // Must run before the key table is inspected, or StartKeyPuzzle is never called.
        keyTableTrigger.OnInspectEvent.AddListener(StartKeyPuzzle);
    }
}
