/*
 * Base class for a level. StartLevel sets up the shared managers (dialog table, lost time,
 * tracking log and quests), may teleport the player, and gives each puzzle a reference back to the
 * level before calling the subclass's OnLevelStart. CompleteLevel turns off the player controller,
 * stores the level's tracking log with its start and end times, and raises OnLevelCompletedEvent
 * half a second later. Pressing Enter completes the puzzle currently registered as active, and
 * subclasses add per-frame logic through DoUpdate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Localization;
using UnityEngine.InputSystem;

public abstract class Level : MonoBehaviour
{
    [SerializeField] private LocalizedStringTable localizationTable;
    [SerializeField] private int levelNumber;
    [SerializeField] private bool useTimer;
    [SerializeField] private bool useLevelRevealDisplay;
    [SerializeField] private Transform spawnPoint;
    [SerializeField] private List<QuestData> levelQuests;

    [SerializeField] protected List<Puzzle> puzzles;

    protected bool isCompleted;

    public UnityEvent OnLevelCompletedEvent;

    protected Puzzle activePuzzle;

    public LocalizedString ebpStep;

    public List<QuestData> LevelQuests { get { return levelQuests; } }
    public bool UseTimer { get { return useTimer; } }

    public int LevelNumber { get { return levelNumber; } }

    private float startTime;

    public abstract void SetUp();
    public abstract void OnLevelStart();
    public abstract void OnLevelCompleted();

    public virtual void StartLevel(bool doTeleport = false)
    {
        DialogManager.Instance.SetCurrentLevel(localizationTable);
       
        PhoneManager.Instance.ResetLostTimeFromMistakes(this);

        // Time remaining at level start, stored in the track log next to the time remaining at
        // completion.
        startTime = PhoneManager.Instance.TimeLeftInSeconds;

        PlayerTrackingLog.Instance.ResetTracking(levelNumber);

        if (doTeleport)
        {
            PlayerData.Instance.TeleportPlayer(spawnPoint);
        }

        GameData.CurrentLevelNumber = levelNumber;

        //Set level references
        foreach (var puzzle in puzzles)
        {
            puzzle.SetLevelRef(this);
        }

        //Setup the quests for this level
        QuestManager.Instance.ReadyNewLevel(levelQuests);

        // Check if we should show the level display
        if (useLevelRevealDisplay)
        {
            SetUpManager.Instance.RevealLevelDisplay(this);
        }

        // Do logic ref to existing thats starts the level
        OnLevelStart();
    }

    public virtual void CompleteLevel()
    {
        isCompleted = true;
        PlayerData.Instance.TogglePlayerController(false);
        UpdateTrackLog();
        Invoke(nameof(LevelCompletedEvents), 0.5f);
    }

    public void UpdateTrackLog()
    {
        List<LogEntry> logEntries = new List<LogEntry>();
        // Entries are copied into a new list, so the stored log is not affected if the tracker's
        // own list is cleared later. The log is labelled "Level" plus the number, for example
        // "Level3".
        logEntries.AddRange(PlayerTrackingLog.Instance.GetEntries());
        GameData.FullTrackLog.Add(new LevelTrackLog(("Level" + GameData.CurrentLevelNumber), logEntries , 
            startTime, PhoneManager.Instance.TimeLeftInSeconds, PhoneManager.Instance.TimeLostFromMistakes));
    }
    public void LevelCompletedEvents()
    {
        OnLevelCompletedEvent?.Invoke();
    }

    protected virtual void Update()
    {
        if (Keyboard.current.enterKey.wasPressedThisFrame)
        {
            if (activePuzzle != null)
            {
                activePuzzle.CompletePuzzle();
            }
        }

        DoUpdate();
    }

    protected virtual void DoUpdate()
    {

    }

    public void SetActivePuzzle(Puzzle puzzle)
    {
        // Only the first registered puzzle is kept, and no other can replace it until
        // RemoveActivePuzzle empties the slot.
        if(activePuzzle == null)
        {
            activePuzzle = puzzle;
        }
      
    }
    public void RemoveActivePuzzle()
    {
        activePuzzle = null;
    }
}
