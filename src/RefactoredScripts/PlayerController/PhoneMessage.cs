/*
 * Shows one phone message's icon and text. Clicking it, if SetUp supplied a dialog, disables its
 * button, reports the read to PhoneManager and starts that dialog.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class PhoneMessage : MonoBehaviour
{
    [SerializeField]private TextMeshProUGUI messageDisplay;
    [SerializeField]private Image speakerIcon;

    private DialogContainer dialogContainer;

    public void SetUp(Sprite icon, string textMessage,DialogContainer dialog )
    {
        speakerIcon.sprite = icon;
        messageDisplay.text = textMessage;
        dialogContainer = dialog;
    }

    public void OnMessageClicked()
    {
        if(dialogContainer != null)
        {
            // This needs a Button on the same object; the message stays shown but can no longer be
            // clicked.
            GetComponent<Button>().interactable = false;
            PhoneManager.Instance.OnReadMessage();
            DialogManager.Instance.StartNewDialog(dialogContainer, true);
        }
    }
}
