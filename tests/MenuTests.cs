/*
 * Drives the main menu scene built by MenuScene.Build through its buttons and name field, each
 * test starting after one engine step. It covers enabling the embark button, opening one panel at
 * a time, choosing a level, the scene the start button loads after the fade, and quitting.
 */
using EbpGame.Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace EbpGame.Tests
{
    /// <summary>The main menu (MainMenuManager), through the menu scene's buttons and name field.</summary>
    public class MainMenuTests : SceneTest
    {
        private readonly Menu menu;

        public MainMenuTests()
        {
            menu = MenuScene.Build();
            EngineHost.Step();
        }

        [Fact]
        public void PlayerPicksCharacterAndNameThenALevelAndStartsTheIntroAfterTheFade()
        {
            menu.Name.text = "Anna";
            // Embark needs both a name and a picked character; clearing the name disables it
            // again.
            Assert.False(menu.Embark.interactable);
            menu.Characters[1].OnPointerClick(null);
            Assert.True(menu.Embark.interactable);
            menu.Name.text = "";
            Assert.False(menu.Embark.interactable);
            menu.Name.text = "Anna";
            Assert.True(menu.Embark.interactable);

            menu.Embark.OnPointerClick(null);
            Assert.True(menu.Panels[2].activeSelf);
            // Choosing a level leaves the main menu for the disclaimer.
            menu.Levels[3].OnPointerClick(null);
            Assert.False(menu.Manager.Get<GameObject>("mainMenu").activeSelf);
            Assert.True(menu.Manager.Get<GameObject>("disclaimer").activeSelf);

            EngineHost.Run(3f);
            var fade = menu.Manager.Get<Fade>("fade").Get<CanvasGroup>("canvasGroup");
            // After 3 s the fade is clear; once Start is clicked it reaches 1 by 1.7 s and the
            // scene loads within 0.2 s more.
            Assert.Equal(0f, fade.alpha);
            menu.Start.OnPointerClick(null);
            EngineHost.Run(1.7f);
            Assert.Equal(1f, fade.alpha);
            Assert.Null(EngineHost.LoadedScene);
            EngineHost.Run(0.2f);
            Assert.Equal("IntroVideo", EngineHost.LoadedScene);
            // Before the intro has been seen, Start loads IntroVideo and keeps the chosen scene in
            // GameData.levelToLoad.
            Assert.Equal(("Anna", 1, "Level3", 0), (GameData.PlayerName, GameData.CharacterIndex, GameData.levelToLoad, GameData.LevelIndex));
        }

        [Fact]
        public void ChangeViewOpensOnePanelAtATimeAndMinusOneClosesIt()
        {
            menu.CharactersTab.OnPointerClick(null);
            Assert.True(menu.Panels[0].activeSelf && menu.Back.gameObject.activeSelf);
            menu.LanguagesTab.OnPointerClick(null);
            Assert.False(menu.Panels[0].activeSelf);
            Assert.True(menu.Panels[1].activeSelf);
            menu.Back.OnPointerClick(null);
            // Back closes the open panel and hides itself.
            Assert.False(menu.Panels[1].activeSelf || menu.Back.gameObject.activeSelf);
        }

        [Theory]
        [InlineData(0, "Level1", 0)]
        [InlineData(1, "Level1", 1)]
        [InlineData(2, "Level2", 0)]
        [InlineData(4, "Level4", 0)]
        [InlineData(5, "Level4", 1)]
        public void ALevelButtonPicksItsSceneAndLevelIndexOnceAndAfterTheIntroLoadsItDirectly(int button, string scene, int levelIndex)
        {
            // With the intro seen, Start loads the chosen level scene directly.
            GameData.seenIntro = true;
            menu.Levels[button].OnPointerClick(null);
            // A second level click must not replace the first choice; button 5 serves as that
            // second click, and button 0 when button 5 is the one under test.
            menu.Levels[button == 5 ? 0 : 5].OnPointerClick(null);
            menu.Start.OnPointerClick(null);
            EngineHost.Run(2f);
            Assert.Equal(scene, EngineHost.LoadedScene);
            Assert.Equal(levelIndex, GameData.LevelIndex);
        }

        [Fact]
        public void ExitQuitsTheGame()
        {
            menu.Exit.OnPointerClick(null);
            Assert.True(EngineHost.QuitRequested);
        }
    }
}
