/*
 * Shows a header row's text, such as a level name.
 */
using TMPro;
using UnityEngine;

public class UiTrackLogHeader : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI headerDisplay;

  public void SetUp(string headerText)
  {
    headerDisplay.text = headerText;
  }
}
