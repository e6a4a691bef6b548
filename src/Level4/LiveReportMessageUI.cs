/*
 * Shows one live report message by setting its text label.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class LiveReportMessageUI : MonoBehaviour
{
    [SerializeField] private TextMeshProUGUI messageText;

    public void SetUp(string message)
    {
        messageText.text = message;
    }
}
