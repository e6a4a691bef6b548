// The start: plays the engine's part for the Level 1 scene. It makes the scene's objects, lets the engine
// run (SetUpManager.Start starts the level) for a few seconds of game time, and prints what the screen shows.
using System;
using TMPro;
using UnityEngine;

namespace EbpGame.Example
{
    public static class Program
    {
        public static void Main()
        {
            Scene.New();
            Managers managers = Scene.BuildManagers();
            Level1 level = Level1Scene.Build(managers);
            Scene.PlayLevels(managers, true, level);

            EngineHost.Step();
            Console.WriteLine("Level display : " + managers.SetUp.Get<TextMeshProUGUI>("levelNameDisplay").text);
            EngineHost.Run(3f);

            Console.WriteLine("Current quest : " + managers.Phone.Get<TextMeshProUGUI>("currentQuestDisplay").text);
            Console.WriteLine("Timer         : " + managers.Phone.Get<TextMeshProUGUI>("timerDisplay").text);
            Console.WriteLine("Hint          : " + managers.Phone.Get<TextMeshProUGUI>("hintText").text);
        }
    }
}
