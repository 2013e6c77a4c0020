/*
 * Keeps one combined delegate per message name. Adding joins a listener in, removing takes it out,
 * and broadcasting calls all of them; a name never added or fully emptied does nothing.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Named messages between parts of the game that don't know each other.
/// </summary>
public static class Messenger
{
    static Dictionary<string, Action> listeners = new Dictionary<string, Action>();

    public static void AddListener(string message, Action listener)
    {
        Action current;
        listeners.TryGetValue(message, out current);
        // For a missing name TryGetValue leaves null, and null plus the listener is just the
        // listener.
        listeners[message] = current + listener;
    }

    public static void RemoveListener(string message, Action listener)
    {
        Action current;
        if (listeners.TryGetValue(message, out current))
            listeners[message] = current - listener;
    }

    public static void Broadcast(string message)
    {
        Action current;
        if (listeners.TryGetValue(message, out current) && current != null)
            current();
    }
}
