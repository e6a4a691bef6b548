/*
 * Quits the application, or restores normal time scale and loads the MainMenu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class QuitGame : MonoBehaviour
{
  public void Quit()
  {
    Application.Quit();
  }

  public void ExitToMenu()
  {
    Time.timeScale = 1f;
    SceneManager.LoadScene("MainMenu");
  }
}
