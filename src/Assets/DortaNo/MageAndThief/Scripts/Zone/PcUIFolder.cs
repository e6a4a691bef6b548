/*
 * Shows one PcFolderData entry as a clickable folder button. SetUp must run first: it stores the
 * Level1 reference and the data and displays the folder name. Clicks are passed to
 * Level1.FolderClicked, and answering the folder's question disables the button.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class PcUIFolder : MonoBehaviour
{
    [SerializeField] private TMPro.TextMeshProUGUI folderNameDisplay;
    private PcFolderData folderData;
    private bool haveBeenAnswered;

    private Level1 level1;

    public PcFolderData PcFolderData { get { return folderData; } }
    /// <summary>
    /// These read folderData, so they only work after SetUp has run.
    /// </summary>
    public bool IsCorrectFolder { get { return folderData.IsCorrectFolder; } }
    public bool HaveBeenAnswered { get {return haveBeenAnswered; } }
    public string FolderName { get { return folderData.FolderName.GetLocalizedString(); } }

    public char CodeValue { get { return folderData.CodeValue; } }


    public void SetUp(Level1 level1Ref, PcFolderData pcFolderData)
    {
        level1 = level1Ref;
        folderData = pcFolderData;
        haveBeenAnswered = false;
        folderNameDisplay.text = folderData.FolderName.GetLocalizedString();
    }

    public string GetFolderQuestion()
    {
        return folderData.FolderQuestion.GetLocalizedString();
    }

    public List<PcFolderAnswer> GetFolderAnswers()
    {
       return folderData.FolderAnswers;
    }

    public void OnFolderQuestionAnswered()
    {
        DisableFolder();
        haveBeenAnswered = true;
    }

    public void DisableFolder()
    {
        // Needs a Button component on the same GameObject.
        GetComponent<Button>().interactable = false;
    }

    public void OnFolderClicked()
    {
        level1.FolderClicked(this);
    }
}
