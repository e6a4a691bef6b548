/*
 * Folder choice puzzle. Starting it hides the dialog, subscribes to every folder's click and shows
 * the UI. Selecting a folder opens its matching open/close animation and enables the confirm
 * button. Confirming the correct folder completes the puzzle; a wrong one costs 60 seconds of
 * phone time, logs the mistake and resets the selection.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.Localization.Settings;

public class SelectFolderPuzzle : Puzzle
{
    [SerializeField] private GameObject puzzleUi;

    [SerializeField] private Button selectFolderButton;

    [SerializeField] private List<ClickableObject> folders;

    [SerializeField] private ClickableObject correctFolder;

    private ClickableObject selectedFolder;

    [SerializeField] private List<OpenCloseAnimationTrigger> openCloseAnimationTriggers;

    private int currentSelectedFolderIndexValue;

    [SerializeField] private AudioClip selectFolderSound;

    public override void OnPuzzleCompleted()
    {
        foreach (ClickableObject folder in folders)
        {
            folder.ToggleActiveState(false);
            folder.gameObject.SetActive(false);
        }

        puzzleUi.SetActive(false);
    }

    public override void OnStartPuzzle()
    {

        DialogManager.Instance.HideDialog();

        foreach (ClickableObject folder in folders)
        {
            folder.OnClickedEvent.AddListener(OnFolderSelected);

            folder.ToggleActiveState(true);
        }

        puzzleUi.SetActive(true);
    }

    public void OnFolderSelected(ClickableObject folder)
    {
        // Clicking the current selection again does nothing.
        if (selectedFolder == folder)
        {
            return;
        }

        selectedFolder = folder;

        selectedFolder.ResetHover();

        // The folder's ValueComponent value indexes openCloseAnimationTriggers, so each value must
        // be a valid index there.
        currentSelectedFolderIndexValue = selectedFolder.GetComponent<ValueComponent>().Value;

        int index = 0;

        // Closes triggers by position, so openCloseAnimationTriggers needs at least as many
        // entries as folders; the loop also re-enables every folder except the chosen one.
        // Example: with folders valued 0, 1 and 2, clicking the second closes triggers 0 to 2,
        // reactivates the first and third, then opens trigger 1.
        foreach (ClickableObject f in folders)
        {
            openCloseAnimationTriggers[index].Toggle(false);
            index++;

            if (f == folder)
            {
                continue;
            }

            f.ResetHover();

            f.ToggleActiveState(true);
        }

        openCloseAnimationTriggers[currentSelectedFolderIndexValue].Toggle(true);

        selectedFolder.ToggleActiveState(false);

        // The confirm button only becomes usable after a selection.
        selectFolderButton.interactable = true;
    }

    /// <summary>
    /// method is called by ui input
    /// </summary>
    public void ConfirmFolderSelection()
    { 
        if (selectedFolder == null)
        {
            return;
        }

        selectedFolder.ResetHover();
        
        // The log entry appends the selected object's name in parentheses to the localized text.
        if (selectedFolder == correctFolder)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(
                LogEntryType.Correct,
                LocalizationSettings.StringDatabase.GetLocalizedString
                (
                    "TrackLog",
                    "TL_CorrectWorkshopFolder"
                ) + "(" + selectedFolder.name + ")",
                LogEntryDisplayType.Entry
            );

            CompletePuzzle();
        }
        else
        {
            // A wrong pick disables confirm until another folder is selected, since only
            // OnFolderSelected turns it back on.
            selectFolderButton.interactable = false;

            PhoneManager.Instance.LoseTime(60f);

            PlayerTrackingLog.Instance.AddToPlayerLog(
                LogEntryType.Wrong,
                LocalizationSettings.StringDatabase.GetLocalizedString
                (
                    "TrackLog",
                    "TL_WrongWorkshopFolder"
                ) + "(" + selectedFolder.name + ")",
                LogEntryDisplayType.Entry
            );

            openCloseAnimationTriggers[currentSelectedFolderIndexValue].Toggle(false);

            foreach (ClickableObject f in folders)
            {
                f.ResetHover();

                f.ToggleActiveState(true);
            }

            // Clearing the selection lets the same folder be picked again, which the early return
            // in OnFolderSelected would otherwise block.
            selectedFolder = null;
        }
    }

    public override void PuzzleCleanUp()
    {
    }
}
