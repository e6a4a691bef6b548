/*
 * Runs a shelf-search puzzle. Starting it registers article numbers 2 and 5 as required, enables
 * the shelves, clickable items and placement spot, and subscribes to their events. Clicking an
 * article shows its info panel. Grabbing it hides its clickable and restores the clickable of any
 * article held before. Placing it checks its CustomValue against the required set, starts a dialog
 * and logs the outcome, and a wrong article also costs time. Once every required entry is true the
 * puzzle completes: shelves are unsubscribed and disabled, items are deactivated and the closing
 * dialog starts.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Localization.SmartFormat.Core.Parsing;
using UnityEngine.Localization.Settings;

public class FindArticlesPuzzle : Puzzle
{
    [SerializeField] private List<InspectInteraction> bookShelfs;
    [SerializeField] private List<ClickableObject> clickableObjects;
    [SerializeField] private PlaceItemInteraction placeItemInteraction;
    [SerializeField] private GameObject maija;
    [SerializeField] private InspectInteraction pcTrigger;

    [SerializeField] private GameObject articleInfoUI;
    private ItemPickUp currentClickedArticel;
    private ItemPickUp currentlyGrabbedArticel;

    [SerializeField] private DialogContainer correctFolderDialog;
    [SerializeField] private DialogContainer wrongFolderDialog;
    [SerializeField] private DialogContainer secretDoorDialog;
    /// <summary>
    /// Keys are the CustomValue numbers of articles that must be handed over, and each value turns
    /// true once that article is placed. Placing the same correct article again only sets true
    /// again.
    /// </summary>
    private Dictionary<int, bool> correctArticles = new Dictionary<int, bool>();

    [SerializeField] private AudioClip giveFolderSound;
    [SerializeField] private AudioClip takeFolderSound;

    public override void OnPuzzleCompleted()
    {
        placeItemInteraction.Disable();
        placeItemInteraction.gameObject.SetActive(false);

        foreach (var clickable in bookShelfs)
        {
            clickable.OnExitInspectionEvent.RemoveListener(OnBookShelfExit);
            clickable.Disable();
        }

        foreach (var item in clickableObjects)
        {
            item.ToggleActiveState(false);
        }

        DialogManager.Instance.StartNewDialog(secretDoorDialog);
    }

    public override void OnStartPuzzle()
    {
        pcTrigger.UpdateExitState(true);
        // Dictionary.Add needs these keys to be absent, so the dictionary must be empty whenever
        // the puzzle starts.
        correctArticles.Add(2, false);
        correctArticles.Add(5, false);

        maija.SetActive(true);
        placeItemInteraction.gameObject.SetActive(true);
        placeItemInteraction.Activate();
        placeItemInteraction.OnItemPlacedEvent.AddListener(OnArticleGiven);
        foreach (var item in clickableObjects)
        {
            item.ToggleActiveState(true);
        }

        foreach (var clickable in bookShelfs)
        {
            clickable.Activate();
            clickable.OnExitInspectionEvent.AddListener(OnBookShelfExit);
        }
    }

    public override void PuzzleCleanUp()
    {
    }

    public void OnArticleGiven(ItemPickUp article)
    {
        // Placement only counts while an article is held, which GrabArticelFromShelf records.
        if (currentlyGrabbedArticel == null)
        {
            Debug.LogError("No articel to give!");
            return;
        }

        AudioManager.Instance.PlayClip(giveFolderSound);

        // The held reference is cleared before the check, so a later grab does not re-show this
        // placed article's clickable.
        currentlyGrabbedArticel = null;
        if (correctArticles.ContainsKey(article.CustomValue))
        {
            correctArticles[article.CustomValue] = true;
            DialogManager.Instance.StartNewDialog(correctFolderDialog);
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_FoundCorrectArticle"),      LogEntryDisplayType.Entry);
        }
        else
        {
            DialogManager.Instance.StartNewDialog(wrongFolderDialog);
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Wrong, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_FoundWrongArticle"),           LogEntryDisplayType.Entry);
            PhoneManager.Instance.LoseTime(60);
        }

        // With keys 2 and 5, placing only article 2 leaves 5 false, so the loop breaks and the
        // puzzle stays open.
        bool everyItemCorrect = true;
        foreach (var pair in correctArticles)
        {
            if (!pair.Value)
            {
                everyItemCorrect = false;
                break;
            }
        }

        if (everyItemCorrect)
        {
            CompletePuzzle();
        }
    }

    /// <summary>
    /// The clicked article is stored so a later grab knows which one to take.
    /// </summary>
    public void OnArticelClickedOn(ItemPickUp item)
    {
        InspectionManager.Instance.UpdateDescriptionText(item.NameOfItem);
        articleInfoUI.gameObject.SetActive(true);

        currentClickedArticel = item;
    }

    /// <summary>
    /// clickableObjects is indexed by CustomValue - 1, so CustomValue must run from 1 to the list's
    /// Count; for example, article 5 hides clickableObjects[4].
    /// </summary>
    public void GrabArticelFromShelf()
    {
        if (currentClickedArticel != null)
        {
            if (currentlyGrabbedArticel != null)
            {
                // Swapping articles puts the previously held one back on view before the new one
                // is hidden.
                clickableObjects[currentlyGrabbedArticel.CustomValue - 1].gameObject.SetActive(true);
            }

            AudioManager.Instance.PlayClip(takeFolderSound);
            currentClickedArticel.TryGrabItem();
            currentlyGrabbedArticel = currentClickedArticel;

            clickableObjects[currentClickedArticel.CustomValue - 1].gameObject.SetActive(false);
            InspectionManager.Instance.ExitInspectionPlayerAction();
        }
    }

    /// <summary>
    /// Subscribed to each shelf's exit event; clearing the selection makes a grab after leaving a
    /// shelf do nothing.
    /// </summary>
    public void OnBookShelfExit()
    {
        currentClickedArticel = null;
        articleInfoUI.gameObject.SetActive(false);
    }
}
