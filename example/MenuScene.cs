// The main menu scene's own objects (its panels, the character, name, language and level pickers, the fade
// and the buttons wired to MainMenuManager as the scene's onClick lists are), made in code as Scene.cs makes
// the managers; shared by the menu and language tests.
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace EbpGame.Example
{
    public sealed class Menu
    {
        public MainMenuManager Manager;
        public TMP_InputField Name;
        /// <summary>The panels ChangeView opens: 0 characters, 1 languages, 2 levels.</summary>
        public List<GameObject> Panels;
        public Button Embark, Back, Start, Exit, CharactersTab, LanguagesTab;
        public List<Button> Characters, Languages, Levels;
    }

    public static class MenuScene
    {
        /// <summary>The menu with two characters (0 male, 1 female), two languages and the six level buttons.</summary>
        public static Menu Build()
        {
            Scene.Fill(Scene.Add<AudioManager>("AudioManager"));
            Scene.Add<LocalizationManager>("LocalizationManager");
            MainMenuManager manager = Scene.Add<MainMenuManager>("MainMenu");
            var menu = new Menu
            {
                Manager = manager,
                Name = Scene.Add<TMP_InputField>("Name input", manager),
                Panels = new[] { "Characters", "Languages", "Levels" }.Select(n => new GameObject(n + " panel")).ToList()
            };
            menu.Panels.ForEach(p => p.SetActive(false));
            GameObject main = new GameObject("Main menu"), disclaimer = new GameObject("Disclaimer");
            disclaimer.SetActive(false);

            menu.Characters = Buttons("Character", 2, manager.SelectCharacter);
            menu.Languages = Buttons("Language", 2, manager.SelectLanguage);
            menu.Levels = Buttons("Level", 6, manager.OnLevelClicked);
            menu.CharactersTab = Buttons("Characters tab", 1, i => manager.ChangeView(0))[0];
            menu.LanguagesTab = Buttons("Languages tab", 1, i => manager.ChangeView(1))[0];
            menu.Embark = Buttons("Embark", 1, i => manager.ChangeView(2))[0];
            menu.Back = Buttons("Back", 1, i => manager.ChangeView(-1))[0];
            menu.Start = Buttons("Start", 1, i => manager.ReadyToStart())[0];
            menu.Exit = Buttons("Exit", 1, i => manager.ExitGame())[0];

            manager.Set("embarkButton", menu.Embark)
                .Set("menuPanels", menu.Panels)
                .Set("charactersCheckmarks", menu.Characters.Select(b => new GameObject("Checkmark").transform).ToList())
                .Set("characterSprites", new List<Sprite> { new Sprite { name = "Male" }, new Sprite { name = "Female" } })
                .Set("nameInputField", menu.Name)
                .Set("backButton", menu.Back.gameObject)
                .Set("mainMenu", main)
                .Set("disclaimer", disclaimer);
            Scene.Fill(manager);
            return menu;
        }

        private static List<Button> Buttons(string name, int count, UnityAction<int> onClick)
        {
            return Enumerable.Range(0, count).Select(i =>
            {
                var button = Scene.Add<Button>(name + " " + i);
                button.onClick.AddListener(() => onClick(i));
                return button;
            }).ToList();
        }
    }
}
