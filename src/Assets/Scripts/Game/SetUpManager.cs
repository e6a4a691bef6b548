using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.Localization.Settings;
using UnityEngine.Localization.SmartFormat.PersistentVariables;
using UnityEngine.SceneManagement;

public class SetUpManager : MonoBehaviour
{
    //Naming the instance
    private static SetUpManager instance;
    [HideInInspector]
    public static SetUpManager Instance { get { return instance; } }
    
    [SerializeField] private bool multiLevelScene = false; //Either SingleScene (False) or MultiScene (True)

    [SerializeField] private PlayerData playerData;
    [SerializeField] private TestDeviceType testDeviceType;
    [SerializeField] private List<Level> levelsToPlay;

    [Header("Level ui display")]
    [SerializeField] private CanvasGroup newLevelDisplay; // -> New Level Display
    [SerializeField] private TextMeshProUGUI levelNameDisplay; // -> New Level Display TMP Text
    
    [SerializeField] private Transform circleBg; //UI rotate a little in the background back and force
    [SerializeField] private float displayTime = 0f;

    private string sceneToLoad; // Next scene to play

    /// <summary>
    /// Awake is called before the set up manager
    /// </summary>
    private void Awake()
    {
        // A second manager destroys its own GameObject, so the first one stays the singleton.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Start up. Will make sure we are using the correct data and have the right type of subscribers
    /// </summary>
    private void Start()
    {
        //Set which local we are using on the game, should remain consistent so this is just to make sure
        LocalizationManager.Instance.SetUp(); 
        
        //Make sure we have the correct platform when we are doing testing, at this stage
        if (testDeviceType == TestDeviceType.Mobile)
        {
            // Any value other than Mobile is treated as Pc.
            GameData.DeviceType = TestDeviceType.Mobile;
        }
        else
        {
            GameData.DeviceType = TestDeviceType.Pc;
        }
        
        //Start the player data up
        playerData.SetUp();
        // Runs after playerData.SetUp and before the level is set up, so the level can rely on
        // both.
        PhoneManager.Instance.SetUp(); //Set up the time for the phone, it will be started in a Start function near the end of the script

        //Get the current level and setup the level
        Level currentLevel = levelsToPlay[0];
        // A single-level scene always plays levelsToPlay[0] without teleporting. A multi-level
        // scene indexes by GameData.LevelIndex, which must be within the list.
        bool doTeleport = false;

        //Cache value to determine the right level to get in we have multiple level
        if (multiLevelScene == true)
        {
            doTeleport = true;
            currentLevel = levelsToPlay[GameData.LevelIndex];
        }
        
        //Set up the level and its subscribers 
        currentLevel.SetUp();
        currentLevel.StartLevel(doTeleport);
        
    }

    #region Level Functions

    /// <summary>
    /// Load the next scene, using scene name to identify
    /// </summary>
    /// <param name="scene"></param>
    public void LoadNextScene(string scene)
    {
        //Cache the lastLevel time
        GameData.LastLevelTime = PhoneManager.Instance.TimeLeftInSeconds;
        
        //Fade the view in
        playerData.DoFadeIn();

        //Cache the scene to load
        sceneToLoad = scene;
        // The 1.2 s delay lets the fade play before the scene switches. Invoke cannot pass
        // arguments, so the scene name is kept in sceneToLoad.
        Invoke(nameof(LoadScene), 1.2f);
    }

    private void LoadScene()
    {
        // Reset before loading so the next multi-level scene starts from its first level in Start.
        GameData.LevelIndex = 0; //Reset the level index
        SceneManager.LoadScene(sceneToLoad); //Load the next scene
    }

    /// <summary>
    /// Tell the player what the new goal is for this scene. Currently use by the scene manager
    /// </summary>
    /// <param name="level"></param>
    public void RevealLevelDisplay(Level level)
    {
        //Do not show the display on the sleeping room, set in the editor
        if (level.LevelNumber == 0)
        {
            // Level number 0 never shows the display.
            return;
        }

        //Show the display (Turn A Game Object On)
        newLevelDisplay.gameObject.SetActive(true);
        // Builds "<UI_Step entry> <number>: <step name>". For level 2 that is the UI_Step text,
        // then " 2: ", then the localized step.
        levelNameDisplay.text = LocalizationSettings.StringDatabase.GetLocalizedString("UI", "UI_Step") + " " + level.LevelNumber + ": " + level.ebpStep.GetLocalizedString(); //Change the level name
        
        //Reset Alpha and FadeIn
        newLevelDisplay.alpha = 0;
        // Alpha and scale are reset first so every reveal starts invisible and at zero size, even
        // if a previous tween was cut short.
        newLevelDisplay.DOFade(1, displayTime);
        
        
        //Pop Up Animation
        newLevelDisplay.transform.localScale = Vector3.zero;
        newLevelDisplay.transform.DOScale(Vector3.one, displayTime).SetEase(Ease.InSine);
        
        //Hide In a Second
        Invoke(nameof(HideDisplay), displayTime + 1f); //Wait time before we can hide it
    }

    /// <summary>
    /// Hide when the animation is done, play in the function "RevealLevelDisplay" 
    /// </summary>
    private void HideDisplay()
    {
        // Forced to full alpha so the fade-out always starts from 1. With displayTime 0.5 the
        // fade-out starts at 1.5 s and the object turns off at 2.0 s.
        newLevelDisplay.alpha = 1; //Doing a reset
        
        newLevelDisplay.DOFade(0, displayTime).OnComplete(StopRotation); //Fade it out, when it done, call the "StopRotation" Function
    }

    /// <summary>
    /// The circle bg will rotate back and forth, when the scene is over. Use the stop the rotation as radi degree
    /// are will not be right. 
    /// </summary>
    private void StopRotation()
    {
        //Hide the display (Turn A Game Object Off)
        newLevelDisplay.gameObject.SetActive(false);
    }
    #endregion Level Functions
}
