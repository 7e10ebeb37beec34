using UnityEngine;

/// <summary>
/// Outputs Debug.Log(message) into a GUI.TextArea
/// </summary>
public class ConsoleToGUI :MonoBehaviour
{
	static private string myLog = string.Empty;
	private string output;
	private string stack;

	void OnEnable() {
		Application.logMessageReceived += Log;
	}
	
	void OnDisable() {
		Application.logMessageReceived -= Log;
	}
	
	public void Log(string logString, string stackTrace, LogType type)
	{
		output = logString;
		stack = stackTrace;
		// Newest first, so trimming drops the oldest messages.
		myLog = output + "\n" + myLog;
		if (myLog.Length > 5000)
		{
			
			// Past 5000 characters, keep the first 4000, leaving room before the next trim.
			myLog = myLog.Substring(0, 4000);
		}
	}
	

	void OnGUI()
	{
		// Displays a TextArea at the top left of the screen.
		myLog = GUI.TextArea(new Rect(10, 10, Screen.width-10, 60 ), myLog);
	}
}
