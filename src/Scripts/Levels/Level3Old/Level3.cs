/*
 * Runs a level's scripted opening as a chain of one-shot callbacks. The intro dialog with Nora
 * leads to the guideline viewer, closing the guideline activates the table inspection zone, and
 * inspecting the table starts puzzles[0]. When OnQuizCompleted is called, inspection ends and a
 * second dialog leads to puzzles[2]. Each handler removes its own listener first, so a later
 * dialog or event does not re-run a step.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level3 : Level
{
    [SerializeField]
    private GameObject dialogTriggerZone;

    [SerializeField]
    private InspectInteraction tableInspectionZone;

    [SerializeField]
    private Transform nora;

    [SerializeField]
    private List<DialogContainer> dialogsForNora;

    [SerializeField]
    private GuidelineViewer guidelineViewer;

    public override void OnLevelCompleted()
    {
        return;
    }

    public void TriggerIntroDialog()
    {
        DialogManager.Instance.OnDialogDoneEvent.AddListener(FinishSpeakingWithNora);
        DialogManager.Instance.StartNewDialog(dialogsForNora[0], true);
    }

    /// <summary>
    /// Quest 302 is advanced and player control is turned off while the guideline is open;
    /// FinishLookingAtGuideline turns control back on.
    /// </summary>
    private void FinishSpeakingWithNora()
    {
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(FinishSpeakingWithNora);

        QuestManager.Instance.UpdateQuest(302);

        PlayerData.Instance.TogglePlayerController(false);
        guidelineViewer.OnGuidelineClosed.AddListener(FinishLookingAtGuideline);
        guidelineViewer.ShowGuideline();

    }

    public override void OnLevelStart()
    {
        return;

    }

    public void FinishLookingAtGuideline()
    {
        guidelineViewer.OnGuidelineClosed.RemoveListener(FinishLookingAtGuideline);

        QuestManager.Instance.UpdateQuest(303);

        // Control is handed back before the table zone activates, so the player can walk to it.
        PlayerData.Instance.TogglePlayerController(true);


        tableInspectionZone.OnInspectEvent.AddListener(StartPuzzle1);
        tableInspectionZone.Activate();
    }

    private void StartPuzzle1()
    {
        tableInspectionZone.OnInspectEvent.RemoveListener(StartPuzzle1);
        puzzles[0].StartPuzzle();
    }

    public void OnQuizCompleted()
    {
        InspectionManager.Instance.ExitInspection();
        DialogManager.Instance.OnDialogDoneEvent.AddListener(StartFusePuzzle);
        DialogManager.Instance.StartNewDialog(dialogsForNora[1], true);
    }

    private void StartFusePuzzle()
    {
        DialogManager.Instance.OnDialogDoneEvent.RemoveListener(StartFusePuzzle);
        puzzles[2].StartPuzzle();
    }

    public override void SetUp()
    {
        return;
    }
}
