/*
 * Keeps one multicast Action per event name. Listeners are combined and removed with delegate +
 * and -, a listener added twice runs twice, and triggering an unknown or emptied name does
 * nothing.
 */
using System;
using System.Collections.Generic;

public static class EventManager {
    private static Dictionary<string, Action> events = new Dictionary<string, Action>();

    public static void StartListening (string eventName, Action listener) {
        events[eventName] = events.GetValueOrDefault(eventName) + listener;
    }

    public static void StopListening (string eventName, Action listener) {
        events[eventName] = events.GetValueOrDefault(eventName) - listener;
    }

    public static void TriggerEvent (string eventName) {
        events.GetValueOrDefault(eventName)?.Invoke();
    }
}
