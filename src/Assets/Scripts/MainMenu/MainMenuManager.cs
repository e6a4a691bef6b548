using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Localization;
using UnityEngine.SceneManagement;
using TMPro;
using Random = System.Random;

public class MainMenuManager : MonoBehaviour
{
    [SerializeField] private Button embarkButton = null;
    [SerializeField] private List<GameObject> menuPanels; // at the moment is only the name
    private int selectedCharacterIndex = -1;

    [Header("Character View")]
    [SerializeField] private List<Transform> charactersCheckmarks;   
    [SerializeField] private GameObject oldCharacterSelectButton;
    [SerializeField] private GameObject charatcerSelectedButton;
    [SerializeField] private Image characterIconImage;
    [SerializeField] private List<Sprite> characterSprites;
    
    [Header("Name View")]
    [SerializeField] private TMP_InputField nameInputField = null; 
    
   
    [Space(10)]
    [SerializeField] private Fade fade = null;

    [SerializeField] private Image ticketBackground;
    [SerializeField] private Sprite normalBG;
    [SerializeField] private Sprite fadeBG;

    [SerializeField] private GameObject backButton = null;
    
    [Space(20)]
    [SerializeField] private GameObject mainMenu;
    [SerializeField] private GameObject disclaimer;
    
    private GameObject activeView; //The Ui that is active in the canvas
    
    private string sceneToLoad;
    
    private bool haveChosenLevel = false;
    
    
    
    /// <summary>
    /// Setting up the Skill and Character Menu
    /// </summary>
    private void Start()
    {
        nameInputField.onValueChanged.AddListener(OnNameInputFieldChange);
        embarkButton.interactable = false;
    }

    /// <summary>
    /// Allows the main menu to change UI Menus based on Buttons in the main menu
    /// Currently use to change the UI to the Character Customization UI
    /// </summary>
    /// <param name="index"></param>
    public void ChangeView(int index)
    {
        if (activeView != null)
        {
            //Turn off the older menu
            activeView.SetActive(false);
        }

        if (index == -1)
        {
            //Default setting for back button. 
            ticketBackground.sprite = normalBG;
            backButton.SetActive(false);
        }
        else
        {
            backButton.SetActive(true); //Turn on back button on every tab
            ticketBackground.sprite = fadeBG;
            //Get the new menu and open it for the player
            activeView = menuPanels[index];
            activeView.SetActive(true);
        }
        
        AudioManager.Instance.PlayUiClick();
    }

    /// <summary>
    /// Character Selection Function.
    /// Male = 0
    /// Female = 1
    /// </summary>
    /// <param name="index"></param>
    public void SelectCharacter(int index)
    {
        //Disable all the checkmarks. 
        foreach (var checkmark in charactersCheckmarks)
        {
            checkmark.gameObject.SetActive(false);
        }
        
        //Select a character
        selectedCharacterIndex = index;
        charactersCheckmarks[selectedCharacterIndex].gameObject.SetActive(true);
        
        //update the button for easier understanding for the player
        oldCharacterSelectButton.SetActive(false);
        charatcerSelectedButton.SetActive(true);
        
        //Update the character background
        characterIconImage.sprite = characterSprites[selectedCharacterIndex];
        
        //Go back to the main menu to save clicking this button
        ChangeView(-1);
        DoCheck();
    }

    private void OnNameInputFieldChange(string arg0)
    {
        DoCheck();
    }

    /// <summary>
    /// Doing the name check, and the character check after the player have select a character.
    /// </summary>
    public void DoCheck()
    {
        if(selectedCharacterIndex != -1)
        {
            //we have a valid gender option already, now cross reference the name
            if (string.IsNullOrEmpty(nameInputField.text))
            {
                //if string have not been filled, render the character back to invalid
                embarkButton.interactable = false;
                return;
            }
            
            //we have a character and name, make it so they can be selected the embarkButton
            embarkButton.interactable = true;
            return;
        }
        
        //If there is nothing selected, do not allow player to gamestart
        embarkButton.interactable = false;
    }
    
    public void OnLevelClicked(int index)
    {
        if (haveChosenLevel) { return; }
        haveChosenLevel = true;
        AudioManager.Instance.PlayUiClick();
        
        switch (index)
        {
            case 0:
                GameData.LevelIndex = 0;
                sceneToLoad = "Level1";
                break;
            
            
            case 1:
                GameData.LevelIndex = 1;
                sceneToLoad = "Level1";
                break;

            case 2:
                GameData.LevelIndex = 0;
                sceneToLoad = "Level2";
                break;

            case 3:
                GameData.LevelIndex = 0;
                sceneToLoad = "Level3";
                break;

            case 4:
                GameData.LevelIndex = 0;
                sceneToLoad = "Level4";
                break;

            case 5:
                GameData.LevelIndex = 1;
                sceneToLoad = "Level4";
                break;
        }
        
        //Change the UI and not start the scene yet, so the player can read the options. 
        Debug.Log("LevelIndex: " + GameData.LevelIndex + " - Scene to load: " + sceneToLoad);
        mainMenu.SetActive(false);
        disclaimer.SetActive(true);
    }
    
    /// <summary>
    /// Setting the name, skills, and starting game. Above "StartGame" have a delay to then load next scene.     
    /// </summary>
    public void ReadyToStart()
    {
        AudioManager.Instance.PlayUiClick();
        fade.DoFadeIn();
        Invoke(nameof(StartGame), 1.8f); // Delay to wait with loading this scene
    }
    
    /// <summary>
    /// Loading the next scene, fade is done and the delay have been reach
    /// </summary>
    private void StartGame()
    {
        GameData.PlayerName = nameInputField.text;
        GameData.CharacterIndex = selectedCharacterIndex;
        GameData.levelToLoad = sceneToLoad;
        
        if (!GameData.seenIntro)
        {
            SceneManager.LoadScene("IntroVideo"); //Load intro video before the the actual first level.
            return;
        }
        SceneManager.LoadScene(sceneToLoad); //Loads the next scene.
    }


    #region Language

    public void SelectLanguage(int localIndex)
    {
        LocalizationManager.Instance.SelectLanguage(localIndex); //Update the game data language
        ChangeView(-1); //Close the language menu

    }

    #endregion Language

    /// <summary>
    /// Exiting the game, closes the application
    /// </summary>
    public void ExitGame()
    {
        Application.Quit(); //Exit the applications
    }
}
