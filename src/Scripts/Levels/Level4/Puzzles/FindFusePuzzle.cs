/*
 * Runs a collect-and-insert fuse task. Starting it shows the counter UI and enables the inspection
 * points, fuse slots and collectible fuses. Each collected fuse raises foundFuseCount through
 * OnFuseCollected. Each FuseSpot click calls TryPlaceFuse, which spends one held fuse to reveal
 * and animate the fuse for that slot. After the fourth placement the puzzle completes 2.2 seconds
 * later, and completion hides the UI and disables the inspection points.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;

public class FindFusePuzzle : Puzzle
{
    [SerializeField]
    private GameObject puzzleUi;

    [SerializeField]
    private TextMeshProUGUI fuseCount;

    [SerializeField]
    private List<InspectInteraction> inspectInteractions;

    [SerializeField]
    private List<MeshRenderer> fusesToInsert;

    [SerializeField]
    private List<ClickableObject> clickableFuseSpots;

    [SerializeField]
    private List<ClickableObject> fusesToCollect;

    [Space(5)]
    [SerializeField]
    private List<AudioClip> pickUpFuseSounds;

    [SerializeField]
    private List<AudioClip> placeFuseSounds;

    /// <summary>
    /// foundFuseCount is the number of fuses held but not yet inserted; fusesPlaced counts
    /// insertions and also indexes placeFuseSounds.
    /// </summary>
    private int foundFuseCount;
    private int fusesPlaced;

    public override void OnPuzzleCompleted()
    {
        puzzleUi.SetActive(false);

        foreach (var item in inspectInteractions)
        {
            item.Disable();
        }

    }

    public override void OnStartPuzzle()
    {

        puzzleUi.SetActive(true);
        foundFuseCount = 0;
        foreach (var item in inspectInteractions)
        {
            item.Activate();
        }

        foreach (var item in clickableFuseSpots)
        {
            item.ToggleActiveState(true);
        }

        foreach (var item in fusesToCollect)
        {
            item.ToggleActiveState(true);
        }

    }

    public override void PuzzleCleanUp()
    {
        return;
    }

    public void OnFuseCollected()
    {
        foundFuseCount += 1;

        AudioManager.Instance.PlaySoundEffect(pickUpFuseSounds[Random.Range(0, pickUpFuseSounds.Count)]);

        PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_FoundFuse"));

        // The counter text mirrors the held count, not the total collected.
        fuseCount.text = foundFuseCount.ToString();
    }

    public bool TryPlaceFuse(int index)
    {
        Debug.Log("Try place fuse");
        // At most four fuses can be placed; later calls are refused even if fuses are still held.
        if (fusesPlaced >= 4)
        {
            return false;
        }

        // With no fuse in hand the click is refused, and FuseSpot leaves the slot clickable for
        // another try.
        if (foundFuseCount > 0)
        {
            PlayerTrackingLog.Instance.AddToPlayerLog(LogEntryType.Correct, LocalizationSettings.StringDatabase.GetLocalizedString("TrackLog", "TL_InsertFuse"));
            foundFuseCount -= 1;
            fuseCount.text = foundFuseCount.ToString();

            // placeFuseSounds is indexed by placement order, so it needs at least four clips: the
            // first insertion plays clip 0 and the fourth plays clip 3.
            AudioManager.Instance.PlaySoundEffect(placeFuseSounds[fusesPlaced]);
            fusesPlaced += 1;
            // index comes from the FuseSpot and must be valid for both clickableFuseSpots and
            // fusesToInsert, which are matched by position.
            clickableFuseSpots[index].ToggleActiveState(false);
            fusesToInsert[index].gameObject.SetActive(true);
            // The fuse slides down to local Y -0.118 while its material fades in, both over two
            // seconds.
            fusesToInsert[index].transform.DOLocalMoveY(-0.118f, 2);
            fusesToInsert[index].material.DOFade(1, 2);


            if (fusesPlaced >= 4)
            {
                Debug.Log("Complete!!");
                Invoke("CompletePuzzle", 2.2f);
            }
            return true;
        }

        return false;
    }
}
