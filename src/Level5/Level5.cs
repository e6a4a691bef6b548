/*
 * A level with one meeting interaction, which SetUp disables. ToggleMeetingInteraction activates
 * or disables it, and the level's start and completion hooks do nothing.
 */
using UnityEngine;

public class Level5 : Level
{
    #region INTERACTIONS

    [SerializeField] private InteractionReceiver meetingInteraction;

    #endregion

    public override void SetUp()
    {
        // The meeting only opens once the report has been built
        ToggleMeetingInteraction(false);
    }

    public override void OnLevelStart()
    {
    }

    public override void OnLevelCompleted()
    {
    }

    public void ToggleMeetingInteraction(bool value)
    {
        if (value)
        {
            meetingInteraction.Activate();
        }
        else
        {
            meetingInteraction.Disable();
        }
    }
}
