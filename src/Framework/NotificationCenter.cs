/*
 * Keeps a list of callbacks for each notification name. Post builds one Notification and calls
 * each callback for that name in the order it was added, and a name with no observers is ignored.
 */
using System.Collections.Generic;

/// <summary>Named notifications: observers of a name are called, in order, when it is posted.</summary>
public static class NotificationCenter
{
	private static readonly Dictionary<string, List<System.Action<Notification>>> s_observers = new Dictionary<string, List<System.Action<Notification>>>();

	public static void AddObserver(string name, System.Action<Notification> callback)
	{
		List<System.Action<Notification>> list;
		if (!s_observers.TryGetValue(name, out list)) s_observers[name] = list = new List<System.Action<Notification>>();
		list.Add(callback);
	}

	public static void RemoveAllObserversByNotifiName(string name)
	{
		s_observers.Remove(name);
	}

	public static void Post(string name, object sender)
	{
		List<System.Action<Notification>> list;
		if (!s_observers.TryGetValue(name, out list)) return;
		Notification notification = new Notification { name = name, sender = sender };
		// Iterates a copy, so a callback that adds observers for this name does not change the
		// running loop.
		foreach (System.Action<Notification> callback in list.ToArray()) callback(notification);
	}
}
