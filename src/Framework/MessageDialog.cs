using System.Collections.Generic;
using UnityEngine;

/// <summary>A message with an OK button, closed by OK or, when given, after autoCloseTime seconds.</summary>
public class MessageDialog : Screen
{
	private class Request
	{
		public string message;
		public System.Action<MessageDialog> onClose;
		public float autoCloseTime;
	}

	/// <summary>Requests waiting for their dialog scene to load, by scene name.</summary>
	private static readonly Dictionary<string, Queue<Request>> s_requests = new Dictionary<string, Queue<Request>>();

	[SerializeField] private TextMesh m_text;
	[SerializeField] private Button m_btnOk;
	private Request m_request = new Request();
	private bool m_closed;

	private static Queue<Request> Requests(string name)
	{
		Queue<Request> queue;
		if (!s_requests.TryGetValue(name, out queue)) s_requests[name] = queue = new Queue<Request>();
		return queue;
	}

	public static void DoShow(string name, string message, System.Action<MessageDialog> onClose, float autoCloseTime = 0)
	{
		Requests(name).Enqueue(new Request { message = message, onClose = onClose, autoCloseTime = autoCloseTime });
		App.LoadScreen(name);
	}

	public override void Awake()
	{
		if (Requests(gameObject.name).Count > 0) m_request = Requests(gameObject.name).Dequeue();
		base.Awake();
	}

	public override void Start()
	{
		base.Start();
		m_text.text = m_request.message;
		m_btnOk.onMouseClick += (ok) => Close();
		if (m_request.autoCloseTime > 0) AddTimer(m_request.autoCloseTime, (timer) => Close());
	}

	public void Close()
	{
		if (m_closed) return;
		m_closed = true;
		if (m_request.onClose != null) m_request.onClose(this);
		if (m_screenStack != null) m_screenStack.Pop(this);
	}
}
