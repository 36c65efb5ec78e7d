/*
 * Shows a message through RequestDialog's request queue, passing the auto-close time as the
 * request's user info, and wraps the caller's callback so it receives the dialog as a
 * MessageDialog.
 */
using UnityEngine;

/// <summary>A message with an OK button, closed by OK or, when given, after autoCloseTime seconds.</summary>
public class MessageDialog : RequestDialog<bool>
{
	[SerializeField] private TextMesh m_text;
	[SerializeField] private Button m_btnOk;

	public static void DoShow(string name, string message, System.Action<MessageDialog> onClose, float autoCloseTime = 0)
	{
		System.Action<RequestDialog<bool>> closed = null;
		if (onClose != null) closed = (dialog) => onClose((MessageDialog)dialog);
		RequestDialog<bool>.DoShow(name, closed, message, autoCloseTime);
	}

	public override void Start()
	{
		base.Start();
		m_text.text = m_message;
		m_btnOk.onMouseClick += (ok) => Close();
		// Zero or a negative time, the default, starts no timer.
		float autoCloseTime = m_userInfo is float ? (float)m_userInfo : 0;
		if (autoCloseTime > 0) AddTimer(autoCloseTime, (timer) => Close());
	}
}
