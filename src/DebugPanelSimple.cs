/*
 * Captures every Unity log message and shows it on screen. Awake sets the static Instance and
 * registers HandleLog as the log callback. HandleLog stores each message in the output list and
 * its stack trace in the stack list. Update then writes the messages and the newest stack trace to
 * labels every frame.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class DebugPanelSimple : MonoBehaviour
{
    List<string> _logs = new List<string>();
    List<string> outputList = new List<string>();
    List<string> stackList = new List<string>();

    public Text _debugLabel;
    public Text _outputLabel;
    public Text _stackLabel;

    public static DebugPanelSimple Instance = null;

    void Awake()
    {
        // Whichever panel wakes last replaces the static reference.
        Instance = this;
        Application.RegisterLogCallback(HandleLog);
    }

    public void AddLog(string log)
    {
        _logs.Add(log);
        // Once the count passes 200, the oldest entry is dropped, so the list never holds more
        // than 200 messages.
        if (_logs.Count > 200)
        {
            _logs.RemoveAt(0);
        }

        string[] tempLogs = new string[_logs.Count];
        _logs.CopyTo(tempLogs);
    }

    public void AddOutputLog(string log)
    {
        outputList.Add(log);
        if (outputList.Count > 200)
        {
            outputList.RemoveAt(0);
        }

        string[] outputLogs = new string[outputList.Count];
        outputList.CopyTo(outputLogs);
    }

    /// <summary>
    /// Called by Unity for every log message; the stack trace and the message go to lists capped
    /// at 200 entries.
    /// </summary>
    void HandleLog(string logString, string stackTrace, LogType type)
    {
        stackList.Add(stackTrace);
        if (stackList.Count > 200)
        {
            stackList.RemoveAt(0);
        }
        AddOutputLog(logString);
    }


    void Update()
    {
        // While a list is empty, its label keeps whatever text it already had.
        if (outputList.Count > 0)
        {
            _outputLabel.text = string.Join("\n", outputList.ToArray());
        }

        if (stackList.Count > 0)
        {
            // Only the newest trace is shown.
            _stackLabel.text = stackList[stackList.Count - 1];
        }
    }
}
