/*
 * Counts presses and shows the running total, which reads 1 after the first press.
 */
using TMPro;
using UnityEngine;

public class TestCounter : MonoBehaviour
{
  [SerializeField] private TextMeshProUGUI counterText;
  private int counter;

  public void OnCountUp()
  {
    counter++;
    counterText.text =counter.ToString(); 
  }
}
