using UnityEngine;

/// <summary>
/// A full-screen layer on the App's screen stack: it pushes itself when it awakes and leaves through
/// ScreenStack.Pop. m_inputBlocker, when shown, keeps the mouse from the screen's own controls. When the
/// game loses focus the top screen opens the pause screen, which closes when focus returns.
/// </summary>
public class Screen : GameElement
{
	public MouseResponder m_inputBlocker;
	protected ScreenStack m_screenStack;

	public override void Awake()
	{
		base.Awake();
		if (m_inputBlocker != null) m_inputBlocker.Hide();
		m_screenStack = App.screenStack;
		m_screenStack.Push(this);
	}

	public virtual void Start()
	{
		NotificationCenter.Post("ScreenStarted", this);
	}

	public virtual void OnBecameTop()
	{
	}

	public virtual void OnResignTop()
	{
	}

	public virtual void OnLeave()
	{
	}

	void OnApplicationFocus(bool focus)
	{
		if (!focus && m_screenStack != null && m_screenStack.Top() == this && PauseScreen.instance == null)
		{
			App.LoadScreen("pause_screen");
		}
		else if (focus && PauseScreen.instance == this)
		{
			m_screenStack.Pop(this);
		}
	}
}
