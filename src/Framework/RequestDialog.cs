using System.Collections.Generic;

/// <summary>
/// A modal dialog that asks for a T. DoShow loads the dialog's scene on top of the screen stack; the dialog
/// sets result and calls Close, which hands it to onClose and pops it.
/// </summary>
public class RequestDialog<T> : Screen
{
	private class Request
	{
		public System.Action<RequestDialog<T>> onClose;
		public string message;
		public object userInfo;
	}

	/// <summary>Requests waiting for their dialog scene to load, by scene name.</summary>
	private static readonly Dictionary<string, Queue<Request>> s_requests = new Dictionary<string, Queue<Request>>();

	public T result;
	protected string m_message;
	protected object m_userInfo;
	private System.Action<RequestDialog<T>> m_onClose;
	private bool m_closed;

	private static Queue<Request> Requests(string name)
	{
		Queue<Request> queue;
		if (!s_requests.TryGetValue(name, out queue)) s_requests[name] = queue = new Queue<Request>();
		return queue;
	}

	public static void DoShow(string name, System.Action<RequestDialog<T>> onClose, string message = null, object userInfo = null)
	{
		Requests(name).Enqueue(new Request { onClose = onClose, message = message, userInfo = userInfo });
		App.LoadScreen(name);
	}

	public override void Awake()
	{
		if (Requests(gameObject.name).Count > 0)
		{
			Request request = Requests(gameObject.name).Dequeue();
			m_onClose = request.onClose;
			m_message = request.message;
			m_userInfo = request.userInfo;
		}
		base.Awake();
	}

	protected virtual void Close()
	{
		if (m_closed) return;
		m_closed = true;
		if (m_onClose != null) m_onClose(this);
		if (m_screenStack != null) m_screenStack.Pop(this);
	}
}
