using UnityEngine;

/// <summary>
/// Script to error check development build on WebGL.
/// </summary>
public class ConsoleToGUI : MonoBehaviour
{
    /// <summary>
    /// Saving logs in filloutput and stack.
    /// </summary>
    private string output;
    private string stack;
    static string myLog = "";

    private void Start()
    {
        // enable Unitys dev build functionality.
        Debug.developerConsoleVisible = true;
    }

    private void OnEnable()
    {
        // subscribe method to logged Message Recieved.
        Application.logMessageReceived += Log;
    }

    private void OnDisable()
    {
        // unsubscribe method form logged Message Recieved.
        Application.logMessageReceived -= Log;
    }

    /// <summary>
    /// Method to handle logged message.
    /// </summary>
    /// <param name="logString">Logged message</param>
    /// <param name="stackTrace">Stack trace</param>
    /// <param name="type">Type of error message</param>
    public void Log(string logString, string stackTrace, LogType type)
    {
        // update myLog message.
        output = logString;
        stack = stackTrace;
        //Sets message for GUI
        myLog = output + " " + myLog;
        if (myLog.Length > 5000)
        {
            myLog = myLog.Substring(0, 4000);
        }
    }

    /// <summary>
    /// Method to create text area and present logged messages.
    /// </summary>
    void OnGUI()
    {
        // creates text area width 500px and hight 160px in the corner of the screen.
        myLog = GUI.TextArea(new Rect(10, 10, 500, 160), myLog);
    }
}
