/*
 * Runs a drag-and-drop UI puzzle. Starting it shows the UI and maps each of four drop zones to a
 * Vector2 whose x is the CustomValue its items must carry. It also listens for drops on those
 * zones and on the starting zone. Every drop recounts correct placements across the drop zones,
 * moves the slider to that count and completes when the count equals the number of dragables.
 * While any item is dragged, raycast blocking is turned off on all dragables and turned back on
 * when the drag ends. Drops in the first second after start play no sound.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class SearchEnginePuzzle1 : Puzzle
{
    [SerializeField] private Slider progressSlider;
    private int progress;

    [SerializeField] private GameObject puzzleUi;
    [SerializeField] private UiDropZone startingZone;
    [SerializeField] private List<UiDropZone> dropZones;
    [SerializeField] private List<UiDragable> dragables;
    [SerializeField] private GameObject continueButton;
    /// <summary>
    /// Only the four listed zones are keys, so a fifth entry in dropZones would make the lookup in
    /// OnObjectAddedToDropZone throw.
    /// </summary>
    private Dictionary<UiDropZone, Vector2> dropzoneStates;

    [Header("Sounds")]
    [SerializeField] AudioClip itemMovedSound;
    private bool setUpDone;

    public override void OnPuzzleCompleted()
    {
        foreach (var dragable in dragables)
        {
            dragable.enabled = false;
        }

        DisableAllDragables();
        continueButton.SetActive(true);
    }

    public override void OnStartPuzzle()
    {
        puzzleUi.SetActive(true);

        dropzoneStates = new Dictionary<UiDropZone, Vector2>();

        // An item with CustomValue 3, for example, counts as correct only while it sits in
        // dropZones[2].
        dropzoneStates.Add(dropZones[0], new Vector2(1, 2));
        dropzoneStates.Add(dropZones[1], new Vector2(2, 3));
        dropzoneStates.Add(dropZones[2], new Vector2(3, 3));
        dropzoneStates.Add(dropZones[3], new Vector2(4, 12));

        startingZone.OnObjectAddedToDropZoneEvent.AddListener(OnObjectAddedToDropZone);
        foreach (var dropZone in dropZones)
        {
            dropZone.OnObjectAddedToDropZoneEvent.AddListener(OnObjectAddedToDropZone);
        }

        foreach (var dragable in dragables)
        {
            dragable.OnBeginDragEvent.AddListener(DisableAllDragables);
            dragable.OnEndDragEvent.AddListener(EnableAllDragables);
        }

        Invoke("ActivateDropSound", 1f);
    }

    private void ActivateDropSound()
    {
        setUpDone = true;
    }

    public void OnObjectAddedToDropZone(UiDropZone zone)
    {
        if (isCompleted)
        {
            return;
        }

        // The count is rebuilt from scratch on each drop, so moving an item out of its correct
        // zone lowers progress, and items in startingZone never count.
        int correctlyPlacedCount = 0;
        foreach (var item in dropZones)
        {
            foreach (var dragable in item.ObjectsInZone)
            {
                if (dragable.CustomValue == dropzoneStates[item].x)
                {
                    correctlyPlacedCount++;
                }
            }
        }

        if (setUpDone)
        {
            AudioManager.Instance.PlayClip(itemMovedSound);
        }

        // A count above the dragable total leaves progress and the slider unchanged.
        if (correctlyPlacedCount > dragables.Count)
        {
            Debug.Log("This should not happen");
            return;
        }
        
        progress = correctlyPlacedCount;
        UpdateProgress();

        // The isCompleted check at the top turns every drop after completion into a no-op.
        if (progress == dragables.Count)
        {
            CompletePuzzle();
        }
    }

    public void UpdateProgress()
    {
        progressSlider.value = progress;
    }

    void DisableAllDragables()
    {
        foreach (var dragable in dragables)
        {
            dragable.ToggleCanvasGroupBlocksRaycasts(false);
        }
    }

    void EnableAllDragables()
    {
        foreach (var dragable in dragables)
        {
            dragable.ToggleCanvasGroupBlocksRaycasts(true);
        }
    }

    public override void PuzzleCleanUp()
    {
        puzzleUi.SetActive(false);
    }
}
