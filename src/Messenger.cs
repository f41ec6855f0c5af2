using System;
using System.Collections.Generic;

/// <summary>
/// Events by name without arguments. Listeners are called in the order they were added; a
/// broadcast that nobody hears throws unless MessengerMode.DONT_REQUIRE_LISTENER is given.
/// </summary>
public static class Messenger
{
	static Dictionary<string, Callback> eventTable = new Dictionary<string, Callback>();

	public static void AddListener(string eventType, Callback handler)
	{
		Callback d;
		eventTable.TryGetValue(eventType, out d);
		eventTable[eventType] = d + handler;
	}

	// Removing a listener that was never added does nothing. The event is dropped with its last
	// listener, so a later broadcast counts as unheard.
	public static void RemoveListener(string eventType, Callback handler)
	{
		Callback d;
		if (!eventTable.TryGetValue(eventType, out d))
			return;
		d -= handler;
		if (d == null)
			eventTable.Remove(eventType);
		else
			eventTable[eventType] = d;
	}

	public static void Broadcast(string eventType)
	{
		Broadcast(eventType, MessengerMode.REQUIRE_LISTENER);
	}

	public static void Broadcast(string eventType, MessengerMode mode)
	{
		Callback d;
		if (!eventTable.TryGetValue(eventType, out d))
		{
			if (mode == MessengerMode.REQUIRE_LISTENER)
				throw new BroadcastException(string.Format("Broadcasting message \"{0}\" but no listener found.", eventType));
			return;
		}
		// The invocation list is taken now, so listeners removed during the call still run.
		d();
	}
}
