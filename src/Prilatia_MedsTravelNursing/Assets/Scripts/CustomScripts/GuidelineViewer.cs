using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Script used to manage the Guidline viewer UI in the beginning of each level.
/// </summary>
public class GuidelineViewer : MonoBehaviour
{
    /// <summary>
    /// Contains all view navigation UI and pages.
    /// </summary>
    [SerializeField]
    private GameObject guidelineCanvas;
    /// <summary>
    /// All pages avaliable in the guideline.
    /// </summary>
    [SerializeField]
    private List<GameObject> pages;
    /// <summary>
    /// Navigation Button sending a user a page back.
    /// </summary>
    [SerializeField]
    private Button prevPageButton;
    /// <summary>
    /// Navigation Button sending a user a page forward.
    /// </summary>
    [SerializeField]
    private Button nextPageButton;

    /// <summary>
    /// Contains a window asking the to send their answeres.
    /// </summary>
    [SerializeField]
    private GameObject CloseReportView;

    /// <summary>
    /// Event run when the guideline is closed. Via final button/cancel function.
    /// </summary>
    public UnityEvent OnGuidelineClosed;

    /// <summary>
    /// The current page the user is in, used for navigation and the populating the pages.
    /// </summary> 
    private int currentPageIndex;
    /// <summary>
    /// Counter of all possible pages, used for navigation.
    /// </summary>
    private int maxPages = 4;

    /// <summary>
    /// Omethod called from start of level. Shows a page, after button press.
    /// </summary>
    public void ShowGuideline()
    {
        // enables the view.
        guidelineCanvas.SetActive(true);
        // sets the index to first page.
        currentPageIndex = 0;
        //gets the page.
        pages[currentPageIndex].SetActive(true);
        // gets the buttons and Sets them to intercable, update them acording to the current page index.
        prevPageButton.gameObject.SetActive(true);
        // Both buttons are reshown because TryCloseGuideline hides them and CloseGuideline leaves
        // them hidden.
        nextPageButton.gameObject.SetActive(true);
        // sets the first page as not intercable, since there is no more pages to move to.
        prevPageButton.interactable = false;
        // Pages run from index 0 to maxPages inclusive: with maxPages = 4, four NextPage calls
        // reach index 4 and disable this button, so pages needs at least five entries or NextPage
        // throws ArgumentOutOfRangeException.
        nextPageButton.interactable = true;
    }

    /// <summary>
    /// Called on click form a player. This is to read the next page.
    /// </summary>
    public void NextPage()
    {
        // checks for reaching all pages, moniters page index.
        if (currentPageIndex >= maxPages)
        {
            // does nothing if there is no more pages. 
            return;
        }

        // plays UI click sound.
        AudioManager.Instance.PlayUiClick();
        // disables current page.
        pages[currentPageIndex].SetActive(false);
        // increases the index.
        currentPageIndex++;
        // gets the next page associated with the index.
        pages[currentPageIndex].SetActive(true);

        // checks for being in the last page.
        if (currentPageIndex == maxPages)
        {
            // cannot read any more pages.
            nextPageButton.interactable = false;
        }
        // resets intercable for the next page.
        prevPageButton.interactable = true;
    }
    /// <summary>
    /// Called on click form a player. THis is to read the previous page.
    /// </summary>
    public void PrevPage()
    {
        // checks for readin pages before the current page, moniters page index.
        if (currentPageIndex <= 0)
        {
            // does nothing if there is no more pages. 
            return;
        }

        // plays UI click sound.
        AudioManager.Instance.PlayUiClick();
        // disables current page.
        pages[currentPageIndex].SetActive(false);
        // decrease the index.
        currentPageIndex--;
        // gets the previous page associated with the index.
        pages[currentPageIndex].SetActive(true);

        // checks for being in the first page.
        if (currentPageIndex == 0)
        {
            // cannot read previous pages.
            prevPageButton.interactable = false;
        }
        // resets intercable for the next page.
        nextPageButton.interactable = true;
    }
    /// <summary>
    /// Called on click form a player. This is to check if they want to exit the Guideline.
    /// </summary>
    public void TryCloseGuideline()
    {
        // plays UI click sound.
        AudioManager.Instance.PlayUiClick();
        // disables the navigation buttons.
        prevPageButton.gameObject.SetActive(false);
        // currentPageIndex is left unchanged so CancelCloseGuideline can reshow the same page.
        nextPageButton.gameObject.SetActive(false);
        // presents the exit window.
        CloseReportView.SetActive(true);
        // disables the current page for a clean and uninterupted view.
        pages[currentPageIndex].SetActive(false);
    }
    /// <summary>
    /// Called on click form a player. This is to close the Guideline.
    /// </summary>
    public void CloseGuideline()
    {
        // plays UI click sound.
        AudioManager.Instance.PlayUiClick();
        // disables the entire view.
        guidelineCanvas.SetActive(false);
        // disables the closing window.
        CloseReportView.SetActive(false);
        // invokes the event when the guideline is closed.
        OnGuidelineClosed?.Invoke();
    }
    /// <summary>
    /// Called on click form a player. This is so remove the exit windo if a player does not want to exit the Guideline.
    /// </summary>
    public void CancelCloseGuideline()
    {
        // plays UI click sound.
        AudioManager.Instance.PlayUiClick();
        // enables the page to enable continous reading.
        pages[currentPageIndex].SetActive(true);
        // enables navigation buttons.
        prevPageButton.gameObject.SetActive(true);
        // Only visibility is restored; the interactable flags were not touched while hidden, so
        // they still match the current page.
        nextPageButton.gameObject.SetActive(true);
        // disables the exit windo.
        CloseReportView.SetActive(false);
    }
}
