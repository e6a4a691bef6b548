/*
 * Shared bases and tests for Level 1. LevelTest builds the managers and starts a level. Use sends
 * the trigger message to the detector and performs the Interact action, and Click calls a
 * component's IPointerClickHandler. Time, Log and QuestsDone read the phone timer, the last log
 * entry and the completed quest ids. Level1Test builds the Level 1 scene and reads its fields by
 * name, and the two test classes drive the PC folders and the keypad with clicks and engine time.
 */
using System.Collections.Generic;
using System.Linq;
using EbpGame.Example;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests;

/// <summary>A level scene started by SetUpManager, and a player's moves in it.</summary>
public abstract class LevelTest : SceneTest
{
    protected readonly Managers m;

    protected LevelTest() => m = Scene.BuildManagers();

    protected void Play(Level level)
    {
        Scene.PlayLevels(m, false, level);
        EngineHost.Step();
    }

    // the player walks into the trigger and presses interact
    protected void Use(InteractionReceiver target)
    {
        m.Detector.SendMessage("OnTriggerEnter", target.GetComponent<Collider>());
        // Performs the Interact action itself, so the path runs through the input action rather
        // than a direct manager call.
        InputAction.Find("Interact").Perform();
    }

    protected static void Click(Component c) => c.GetComponent<IPointerClickHandler>().OnPointerClick(new PointerEventData());
    protected static void Run(float seconds) => EngineHost.Run(seconds);
    protected float Time => m.Phone.TimeLeftInSeconds;
    protected LogEntry Log => m.TrackLog.GetEntries().Last();
    /// <summary>
    /// Read from the quest manager's completedQuests field; opening the PC adds 101, for example.
    /// </summary>
    protected IEnumerable<int> QuestsDone => m.Quests.Get<List<Quest>>("completedQuests").Select(q => q.QuestID);
}

public abstract class Level1Test : LevelTest
{
    /// <summary>
    /// Answer index 1 is right for each of these folders. Care plan fills Code[1] and Lab results
    /// fills Code[2], matching their places in this array.
    /// </summary>
    protected static readonly string[] Right = { "Patient history", "Care plan", "Lab results", "Medication list", "Nursing notes" };
    protected readonly Level1 level;

    protected Level1Test()
    {
        level = Level1Scene.Build(m);
        Play(level);
    }

    protected T Part<T>(string field) => level.Get<T>(field);
    protected bool Shown(string field) => Part<GameObject>(field).activeSelf;
    protected List<TextMeshProUGUI> Code => Part<List<TextMeshProUGUI>>("codeValues");
    protected PcUIFolder Folder(string name) => Part<List<PcUIFolder>>("pcFolders").First(f => f.FolderName == name);
    protected void Answer(int i) => Click(Part<List<TextMeshProUGUI>>("folderAnswers")[i]);
    protected TextMeshProUGUI Feedback => Part<TextMeshProUGUI>("feedbackTextDisplay");
    protected void OpenPc() => Use(Part<InspectInteraction>("pcInspectionTrigger"));
}

/// <summary>The PC folders of Level 1, from the intro to the code panel and elevator.</summary>
public class PcFolderTests : Level1Test
{
    [Fact]
    public void FiveRightAnswersShowTheCode()
    {
        level.SendIntroMessage();
        // While the intro runs the Interact action is off; the two ContinueDialog calls walk its
        // two nodes.
        Assert.False(InputAction.Find("Interact").enabled);
        m.Dialog.ContinueDialog();
        m.Dialog.ContinueDialog();
        OpenPc();
        Assert.True(Shown("pcPuzzlePanel"));
        Assert.Contains(101, QuestsDone);

        Click(Folder("Lab results"));
        Assert.Equal("Which source fits the lab results?", Part<TextMeshProUGUI>("folderQuestion").text);
        Assert.Equal("Lab results answer 3", Part<List<TextMeshProUGUI>>("folderAnswers")[2].text);
        Answer(1);
        // A right answer writes that folder's digit ("1" into slot 2) and disables the folder's
        // button, while the folder panel stays open.
        Assert.Equal(("Well done!", "1"), (Feedback.text, Code[2].text));
        Assert.False(Folder("Lab results").GetComponent<Button>().interactable);
        Assert.True(Shown("folderPanel"));

        foreach (string name in Right.Except(new[] { "Lab results" })) { Click(Folder(name)); Answer(1); }
        // With all five answered right, the digits read left to right are 42135.
        Assert.Equal("42135", string.Concat(Code.Select(t => t.text)));
        // The code panel appears after 2 s. It is hidden at 1.9 s; by 2.1 s it shows along with
        // the elevator trigger and the keypad collider, the PC panel is closed, and quest 102 is
        // done.
        Run(1.9f);
        Assert.False(Shown("codeDisplayPanel"));
        Run(0.2f);
        Assert.True(Shown("codeDisplayPanel") && !Shown("pcPuzzlePanel") && Shown("elevatorTrigger"));
        Assert.True(Part<Collider>("keyPadCollider").enabled);
        Assert.Contains(102, QuestsDone);
        level.CallElevator();
        // The elevator wall is still up 1.9 s after the call and gone by 2.1 s.
        Run(1.9f);
        Assert.True(Shown("elevatorWall"));
        Run(0.2f);
        Assert.False(Shown("elevatorWall"));
    }

    [Fact]
    public void AWrongFolderOrAnswerCostsAMinute()
    {
        OpenPc();
        float time = Time;
        // A folder not in Right costs 60 s at once, gives the nothing-of-value feedback and opens
        // no folder view.
        Click(Folder("Holiday photos"));
        Assert.Equal(time - 60, Time, 0.01f);
        Assert.Equal("There is nothing of value in this folder.", Feedback.text);
        Assert.False(Shown("selectedFolderView"));

        Click(Folder("Care plan"));
        // A wrong answer (index 0) costs another 60 s, 120 in all. The log text ends with the
        // question and the chosen answer in brackets, the feedback turns red, and the digit stays
        // empty until answer 1 is given.
        Answer(0);
        Assert.Equal(time - 120, Time, 0.01f);
        Assert.Equal(LogEntryType.Wrong, Log.EnrtyType);
        Assert.Matches(@"\(Which source fits the care plan\?\).*\(Care plan answer 1\)$", Log.EntryText);
        Assert.Equal(Color.red, Feedback.color);
        Assert.True(Shown("selectedFolderView") && Code[1].text == "");
        Answer(1);
        Assert.Equal("2", Code[1].text);
    }
}

/// <summary>The keypad by the steel door, used once the PC has given the code.</summary>
public class KeyPadTests : Level1Test
{
    private KeyPad Pad => level.GetComponentInChildren<KeyPad>();
    private bool Light(string field) => Pad.Get<GameObject>(field).activeSelf;
    /// <summary>
    /// Press clicks the pad's child at the digit's index, so child 4 stands for the key 4.
    /// </summary>
    private void Press(int digit) => Click(Pad.transform.GetChild(digit));

    private void Type(params int[] digits)
    {
        foreach (int d in digits) { Press(d); Run(0.7f); }
    }

    [Fact]
    public void TheRightCodeCompletesTheQuest()
    {
        OpenPc();
        foreach (string name in Right) { Click(Folder(name)); Answer(1); }
        // Waits past the 2 s before the code panel shows, then leaves the PC inspection before
        // using the keypad's own inspect interaction.
        Run(2.1f);
        m.Inspection.ExitInspectionPlayerAction();
        Use(Pad.Get<InspectInteraction>("inspectInteraction"));
        // Four digits of 42135 light nothing; the fifth lights green and logs the code.
        Type(4, 2, 1, 3);
        Assert.False(Light("greenLight"));
        Type(5);
        Assert.True(Light("greenLight"));
        Assert.Equal("Entered the correct keypad code: 42135", Log.EntryText);
        // From the green light, by 1 s the keypad collider is off but quest 103 is not done; by
        // 1.5 s it is.
        Run(1f);
        Assert.False(Part<Collider>("keyPadCollider").enabled);
        Assert.DoesNotContain(103, QuestsDone);
        Run(0.5f);
        Assert.Contains(103, QuestsDone);

        // A key pressed after that is expected back at local x 0 after 0.2 s.
        Press(4);
        Run(0.2f);
        Assert.Equal(0f, Pad.transform.GetChild(4).localPosition.x);
    }

    [Fact]
    public void AWrongCodeCostsAMinuteAndIsCleared()
    {
        float time = Time;
        // Five presses with 0.7 s after each use 3.5 s of the timer, and the wrong code costs 60
        // s, so 63.5 s go in all (within 0.2).
        Type(4, 2, 1, 3, 4);
        Assert.Equal(time - 63.5f, Time, 0.2f);
        Assert.Equal(LogEntryType.Wrong, Log.EnrtyType);
        Assert.True(Light("redLight"));
        // The red light stays on through the next press and its 0.7 s, and is off after 0.7 s
        // more.
        Type(4);
        Assert.True(Light("redLight"));
        Run(0.7f);
        Assert.False(Light("redLight"));

        Press(4);
        Type(2, 2, 1, 3, 5);
        Assert.Equal("Entered the correct keypad code: 42135", Log.EntryText);
    }
}
