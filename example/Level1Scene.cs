// The Level 1 scene's own objects (the PC with its folders, the folder data, the quests and the keypad),
// made in code as Scene.cs makes the managers; shared by the start and the tests.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EbpGame.Example
{
    /// <summary>
    /// Builds every Level 1 object in code and wires them to each other and to the level through
    /// Scene.Add, Set and Fill; the caller passes the managers, but this method does not read them.
    /// </summary>
    public static class Level1Scene
    {
        /// <summary>
        /// Each of the five digits goes to one correct folder, in order, and the keypad expects the
        /// whole number: the first correct folder gets '4' and the fifth gets '5'.
        /// </summary>
        public const int KeypadCode = 42135;

        /// <summary>Level 1 with seven PC folders (five hold a code digit), three quests and the keypad.</summary>
        public static Level1 Build(Managers m)
        {
            var quests = new List<QuestData> { Scene.Quest(101, "Inspect the PC", "The PC is on the desk by the window.") };
            // Quest 102 has no hint and unlocks only after quest 101; quest 103 then requires 102,
            // so the three quests form a single chain.
            quests.Add(Scene.Quest(102, "Find the five code digits", null, quests[0]));
            quests.Add(Scene.Quest(103, "Enter the code on the keypad", "The keypad is beside the steel door.", quests[1]));

            Level1 level = Scene.Level<Level1>("Level1", 1, "Ask a clinical question", true, quests);
            var data = new List<PcFolderData>();
            string[] correct = { "Patient history", "Care plan", "Lab results", "Medication list", "Nursing notes" };
            // The correct names are indexed into the code's digit string, so there must be no more
            // names than the code has digits, or the index runs past the end.
            for (int i = 0; i < correct.Length; i++)
            {
                data.Add(Folder(correct[i], true, KeypadCode.ToString()[i]));
            }
            // The wrong folders get a blank space as their digit and go after the correct ones, so
            // the correct folders keep indices 0 to 4.
            data.Add(Folder("Holiday photos", false, ' '));
            data.Add(Folder("Old invoices", false, ' '));

            // Makes one UI folder per data entry in the same order, named by index, and fills its
            // unset references with placeholders.
            var folders = data.Select((d, i) => Scene.Fill(Scene.Add<PcUIFolder>("Folder " + i, level))).ToList();
            foreach (PcUIFolder folder in folders)
            {
                folder.gameObject.AddComponent<Button>().onClick.AddListener(folder.OnFolderClicked);
            }

            KeyPad keyPad = Scene.Add<KeyPad>("KeyPad", level);
            var keys = Enumerable.Range(0, 10).Select(i => Scene.Add<ClickableObject>("Key " + i, keyPad).Set("startActive", true)).ToArray();
            for (int i = 0; i < keys.Length; i++)
            {
                // The loop variable is shared by every lambda, so it is copied first; otherwise
                // each key would enter 10, the value it has after the loop.
                int digit = i;
                keys[i].OnClickedEvent.AddListener(key => keyPad.EnterNumber(digit));
            }
            InspectInteraction keypadView = Inspection("Keypad", "Use the keypad", level);
            // The keypad's collider starts disabled, and the same collider is handed to the level
            // as keyPadCollider further down.
            keypadView.GetComponent<Collider>().enabled = false;
            keyPad.Set("correctCode", KeypadCode)
                .Set("keypadButtons", keys.Select(k => k.transform).ToArray())
                .Set("inspectInteraction", keypadView)
                .Set("keyPressAudio", new[] { new AudioClip { name = "Beep" } });
            keyPad.Get<UnityEngine.Events.UnityEvent>("OnCodeEnteredEvent").AddListener(level.CodeEntered);
            // Fill runs after the Set calls so that only the fields left unset get placeholders;
            // the two lights read next are among those placeholders.
            Scene.Fill(keyPad);
            keyPad.Get<GameObject>("greenLight").SetActive(false);
            keyPad.Get<GameObject>("redLight").SetActive(false);

            var answers = Enumerable.Range(0, 3).Select(i => Scene.Add<TextMeshProUGUI>("Answer " + i, level)).ToArray();
            for (int i = 0; i < answers.Length; i++)
            {
                int index = i;
                // Each answer button reports its own copied index (0, 1 or 2) to the level.
                answers[i].gameObject.AddComponent<Button>().onClick.AddListener(() => level.OnFolderAnswerClicked(index));
            }

            level.Set("folderData", data)
                .Set("pcFolders", folders)
                .Set("folderAnswers", answers)
                .Set("pcInspectionTrigger", Inspection("PC", "Use the PC", level))
                .Set("keyPadCollider", keypadView.GetComponent<Collider>())
                .Set("codeValues", data.Select((d, i) => Scene.Add<TextMeshProUGUI>("Code digit " + i, level)).ToArray())
                .Set("levelIntro", Scene.Dialog("Nora", "Welcome to the ward.", "Find the code to the steel door."))
                .Set("pcPuzzleIntroDialog", Scene.Dialog("Nora", "Look through the folders on the PC."));
            // The hidden panels are placeholders created by this Fill, so they have to be switched
            // off after it runs.
            Scene.Fill(level);
            foreach (string hidden in new[] { "pcPuzzlePanel", "selectedFolderView", "feedbackPanel", "codeDisplayPanel", "elevatorTrigger" })
            {
                level.Get<GameObject>(hidden).SetActive(false);
            }
            level.Get<InspectInteraction>("pcInspectionTrigger").OnInspectEvent.AddListener(level.InspectPc);
            return level;
        }

        /// <summary>An inspectable object of the room with the text its interaction panel shows.</summary>
        private static InspectInteraction Inspection(string name, string text, Component parent)
        {
            var view = Scene.Add<InspectInteraction>(name, parent);
            view.Set("localizedPrimaryText", Scene.Text("Level1", "Interact_" + name, text)).Set("canManualExit", true)
                .Set("localizedLogEntryText", Scene.Text("TrackLog", "TL_Used" + name, "Used the " + name));
            // The interaction text and the track-log text are stored under keys built from the
            // name, "Interact_" and "TL_Used" plus the name, and Fill runs last so the fields set
            // here are kept.
            return Scene.Fill(view);
        }

        private static PcFolderData Folder(string name, bool isCorrect, char code)
        {
            var folder = ScriptableObject.CreateInstance<PcFolderData>();
            folder.FolderName = Scene.Text("Level1", "Folder_" + name, name);
            folder.IsCorrectFolder = isCorrect;
            folder.CodeValue = code;
            folder.FolderQuestion = Scene.Text("Level1", "Question_" + name, "Which source fits the " + name.ToLower() + "?");
            // Every folder gets three answers, and only the second one (i == 1) is correct; each
            // answer has an empty localized feedback.
            for (int i = 0; i < 3; i++)
            {
                folder.FolderAnswers.Add(new PcFolderAnswer
                {
                    Answer = Scene.Text("Level1", "Answer_" + name + i, name + " answer " + (i + 1)),
                    IsCorrect = i == 1,
                    Feedback = new UnityEngine.Localization.LocalizedString()
                });
            }
            return folder;
        }
    }
}
