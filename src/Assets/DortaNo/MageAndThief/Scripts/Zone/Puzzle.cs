using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Base for every puzzle in a level. The level gives it its reference, something in the scene starts it,
/// and the puzzle completes itself once it is solved.
/// </summary>
public abstract class Puzzle : MonoBehaviour
{
    [SerializeField] protected int questId = -1; // -1 = no quest to update on completion

    protected bool isCompleted;
    protected Level levelRef;

    public UnityEvent OnPuzzleCompletedEvent;

    public abstract void OnStartPuzzle();
    public abstract void OnPuzzleCompleted();
    public abstract void PuzzleCleanUp();

    public void SetLevelRef(Level level)
    {
        levelRef = level;
    }

    /// <summary>
    /// Makes this the active puzzle of the level and the phone, then runs the puzzle's own start logic.
    /// </summary>
    public void StartPuzzle()
    {
        levelRef.SetActivePuzzle(this);
        PhoneManager.Instance.SetActivePuzzle(this);
        OnStartPuzzle();
    }

    /// <summary>
    /// Completes the puzzle once: clears it as active puzzle, updates its quest and fires the completion events.
    /// </summary>
    public virtual void CompletePuzzle()
    {
        if (isCompleted)
            return;

        isCompleted = true;
        levelRef.RemoveActivePuzzle();
        if (questId > -1)
            QuestManager.Instance.UpdateQuest(questId);
        PhoneManager.Instance.RemoveActivePuzzle();
        OnPuzzleCompleted();
        OnPuzzleCompletedEvent?.Invoke();
    }
}
