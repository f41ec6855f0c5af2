/*
 * Keeps a static table per argument type T, from event name to a combined delegate: AddListener
 * appends a handler, RemoveListener drops the name along with its last handler, and Broadcast
 * calls the handlers in the order they were added, or throws BroadcastException when the name has
 * none and a listener is required.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Messenger for events with one argument, with its own table of events.
/// </summary>
public static class Messenger<T>
{
	static Dictionary<string, Callback<T>> eventTable = new Dictionary<string, Callback<T>>();

	public static void AddListener(string eventType, Callback<T> handler)
	{
		Callback<T> d;
		eventTable.TryGetValue(eventType, out d);
		// A name not yet in the table leaves d null, and null plus handler gives just that
		// handler.
		eventTable[eventType] = d + handler;
	}

	public static void RemoveListener(string eventType, Callback<T> handler)
	{
		Callback<T> d;
		if (!eventTable.TryGetValue(eventType, out d))
			return;
		d -= handler;
		if (d == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = d;
	}

	public static void Broadcast(string eventType, T arg1)
	{
		Broadcast(eventType, arg1, MessengerMode.REQUIRE_LISTENER);
	}

	public static void Broadcast(string eventType, T arg1, MessengerMode mode)
	{
		Callback<T> d;
		if (!eventTable.TryGetValue(eventType, out d))
		{
			if (mode == MessengerMode.REQUIRE_LISTENER)
				throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
			return;
		}
		d(arg1);
	}
}
