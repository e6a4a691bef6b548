using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Localization;

public class DialogManager : MonoBehaviour
{
    //Naming the instance of the class
    private static DialogManager instance;
    [HideInInspector]
    public static DialogManager Instance { get { return instance; } }

    [SerializeField] private Transform messageCanvas;
    [SerializeField] private TextMeshProUGUI dialogTextDisplay;
    [SerializeField] private GameObject dialogCanvas; // Reference to the Canvas (enable when dialog, disable when no dialog)
    [SerializeField] private Button continueDialogButton;

    [Space(5)]
    [SerializeField] private GameObject smallViewDialogPanel; // Small -> Main
    [SerializeField] private TextMeshProUGUI speakerTextSmallView;
    [SerializeField] private TextMeshProUGUI dialogTextSmallView;

    [Space(5)]
    [SerializeField] private GameObject mediumViewDialogPanel; // Medium -> Main
    [SerializeField] private TextMeshProUGUI speakerTextMediumView;
    [SerializeField] private TextMeshProUGUI dialogTexMediumView;
    
    private DialogNodeData currentNode;
    private DialogContainer currentDialogContainer; //Dialog 
    
    

    [HideInInspector]
    public UnityEvent OnDialogDoneEvent;


    
    private LocalizedStringTable localizationDialogTable; //Localization Table REF

    #region FunctionSetup
    public void SetCurrentLevel(LocalizedStringTable TableRef)
    {
        //Set the current localiztion table to the scene -> So when we add or change text we can just 
        //do one instead of several if statements. 
        localizationDialogTable = TableRef;
    }

    /// <summary>
    /// Awake is called before the set up manager
    /// </summary>
    private void Awake()
    {
        // A second manager destroys its own GameObject and returns before touching instance, so
        // the first registered manager stays the singleton.
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }
        instance = this;
    }

    /// <summary>
    /// Showing InfoPopUp Dialog. 
    /// </summary>
    /// <param name="point"></param>
    /// <param name="dialogText"></param>
    /// <param name="showTime"></param>
    public void ShowDialog(Transform point, string dialogText, float showTime = 0f)
    {
        // With showTime 0 nothing hides this popup automatically; it stays until HideDialog or
        // EndDialog is called.
        dialogCanvas.SetActive(true);
        
        // Cleared so a speaker name left from an earlier dialog is not shown next to this message.
        speakerTextSmallView.text = ""; // no speaker text on small view
        dialogTextSmallView.text = dialogText; //Write the message to the small view

        
        //Invoke the destory node only if there is a time to do it;
        if (showTime > 0f)
        {
            // Invoke goes by method name, so renaming HideDialog needs no change here.
            // StartNewDialog cancels this pending call so it cannot close a dialog started later.
            Invoke(nameof(HideDialog), showTime);
        }
    }

    /// <summary>
    /// Starting the new dialog. Container for all the nodes
    /// </summary>
    /// <param name="dialog"></param>
    /// <param name="canUseContinueButton"></param>
    public void StartNewDialog(DialogContainer dialog, bool canUseContinueButton = true)
    {
        if (canUseContinueButton)
        {
            
            continueDialogButton.interactable = true; //Enable this to let it be able to be pressed
        }
        else
        {
            continueDialogButton.interactable = false; //Disable this so it cannot be pressed. 
        }

        dialogCanvas.SetActive(true);
        // Drops any timed hide still pending from ShowDialog.
        CancelInvoke(nameof(HideDialog));
        
        //Turn off the player control when the player is in dialog
        PlayerData.Instance.TogglePlayerController(false);
        
        //Get the dialog 
        currentDialogContainer = dialog;
        //Get the root from the links
        currentNode = currentDialogContainer.DialogNodeData.First(x =>
            x.NodeGUID == currentDialogContainer.NodeLinks[0].TargetNodeGuid);
        
        //Update the dialog UI
        UpdateDialogUI();
    }

    /// <summary>
    /// All the text popups for normal dialog (Look at, Start Dialog On, Container) 
    /// </summary>
    private void UpdateDialogUI()
    {
        //Update the speaker name. Editor
        speakerTextSmallView.text = currentNode.Speaker.LocalizedName.GetLocalizedString();
        string dialog = currentNode.DialogText; //Text from editor
        
        // The localized entry replaces the editor text only when both the table and the node key
        // are set. Otherwise the editor text is shown and an error is logged.
        if (localizationDialogTable != null && !string.IsNullOrEmpty(currentNode.LocalizedDialogKey))
        {
            dialog = localizationDialogTable.GetTable().GetEntry(currentNode.LocalizedDialogKey).LocalizedValue;
        }
        else
        {
            Debug.LogError("Missing localization table reference!");
        }


        //Write the message to the UI
        dialogTextSmallView.text = dialog;
    }

    /// <summary>
    /// Go to the next node, when the player press continue
    /// </summary>
    public void ContinueDialog()
    {
        AudioManager.Instance.PlayUiClick(); //Play the UI Click onto the button
        
        // A node with no main output target is the last node, so Continue ends the dialog here.
        if (string.IsNullOrEmpty(currentNode.MainOutputPortTargetGUID))
        {
            EndDialog();
            return;
        }

        //Get the target port id
        string targetNodeGuid = currentNode.MainOutputPortTargetGUID;
        //Get the node data that corresponds
        currentNode = currentDialogContainer.DialogNodeData.FirstOrDefault((x) => x.NodeGUID == targetNodeGuid);

        // When the target GUID is not in the container, the UI keeps showing the previous text.
        if (currentNode != null)
        {
            //Update the next node
            UpdateDialogUI();
        }
        else
        {
            Debug.LogError("Node with ID: " + targetNodeGuid + " Could not be found in dialog");
        }
    }

    /// <summary>
    /// Ending the dialog. Reset the dialog data
    /// </summary>
    public void EndDialog()
    {
        // Player control is restored and the container cleared before OnDialogDoneEvent listeners
        // run.
        HideDialog();
        currentDialogContainer = null;
        OnDialogDoneEvent?.Invoke();
    }

    /// <summary>
    /// Hiding the dialog UI. Turning the gameobjects off. 
    /// </summary>
    public void HideDialog()
    {
        // The message canvas is hidden as well. The player controller is re-enabled even when the
        // dialog came from ShowDialog, which never disabled it.
        dialogCanvas.SetActive(false);
        messageCanvas.gameObject.SetActive(false);
        PlayerData.Instance.TogglePlayerController(true);
    }
    #endregion FunctionSetup

}
