// The Level 1 scene's own objects (the PC with its folders, the folder data, the quests and the keypad),
// made in code as Scene.cs makes the managers; shared by the start and the tests.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace EbpGame.Example
{
    public static class Level1Scene
    {
        public const int KeypadCode = 42135;

        /// <summary>Level 1 with seven PC folders (five hold a code digit), three quests and the keypad.</summary>
        public static Level1 Build(Managers m)
        {
            var quests = new List<QuestData> { Scene.Quest(101, "Inspect the PC", "The PC is on the desk by the window.") };
            quests.Add(Scene.Quest(102, "Find the five code digits", null, quests[0]));
            quests.Add(Scene.Quest(103, "Enter the code on the keypad", "The keypad is beside the steel door.", quests[1]));

            Level1 level = Scene.Level<Level1>("Level1", 1, "Ask a clinical question", true, quests);
            var data = new List<PcFolderData>();
            string[] correct = { "Patient history", "Care plan", "Lab results", "Medication list", "Nursing notes" };
            for (int i = 0; i < correct.Length; i++)
            {
                data.Add(Folder(correct[i], true, KeypadCode.ToString()[i]));
            }
            data.Add(Folder("Holiday photos", false, ' '));
            data.Add(Folder("Old invoices", false, ' '));

            var folders = data.Select((d, i) => Scene.Fill(Scene.Add<PcUIFolder>("Folder " + i, level))).ToList();
            foreach (PcUIFolder folder in folders)
            {
                folder.gameObject.AddComponent<Button>().onClick.AddListener(folder.OnFolderClicked);
            }

            KeyPad keyPad = Scene.Add<KeyPad>("KeyPad", level);
            keyPad.Set("correctCode", KeypadCode)
                .Set("keypadButtons", Enumerable.Range(0, 10).Select(i => new GameObject("Key " + i).transform).ToArray())
                .Set("keyPressAudio", new[] { new AudioClip { name = "Beep" } });
            keyPad.Get<UnityEngine.Events.UnityEvent>("OnCodeEnteredEvent").AddListener(level.CodeEntered);
            Scene.Fill(keyPad);

            level.Set("folderData", data)
                .Set("pcFolders", folders)
                .Set("folderAnswers", Enumerable.Range(0, 3).Select(i => Scene.Add<TextMeshProUGUI>("Answer " + i, level)).ToArray())
                .Set("codeValues", data.Select((d, i) => Scene.Add<TextMeshProUGUI>("Code digit " + i, level)).ToArray())
                .Set("levelIntro", Scene.Dialog("Nora", "Welcome to the ward.", "Find the code to the steel door."))
                .Set("pcPuzzleIntroDialog", Scene.Dialog("Nora", "Look through the folders on the PC."));
            Scene.Fill(level);
            level.Get<InspectInteraction>("pcInspectionTrigger").OnInspectEvent.AddListener(level.InspectPc);
            return level;
        }

        private static PcFolderData Folder(string name, bool isCorrect, char code)
        {
            var folder = ScriptableObject.CreateInstance<PcFolderData>();
            folder.FolderName = Scene.Text("Level1", "Folder_" + name, name);
            folder.IsCorrectFolder = isCorrect;
            folder.CodeValue = code;
            folder.FolderQuestion = Scene.Text("Level1", "Question_" + name, "Which source fits the " + name.ToLower() + "?");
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
