using System;
using UnityEngine;

/// <summary>
/// A splash screen: its logo shows for m_duration seconds, or until it is clicked, then the next scene of
/// the start sequence loads.
/// </summary>
public class LogoScreen : Screen
{
	/// <summary>The scenes the game opens with, in order.</summary>
	public static readonly string[] START_SEQUENCE = { "publisher_logo", "shaman_logo", "main_menu" };

	[SerializeField] protected Sprite m_logo;
	[SerializeField] protected float m_duration = 3f;
	protected Timer m_endTimer;
	protected bool m_finishing;

	public override void Start()
	{
		base.Start();
		m_logo.onMouseClick += Finish;
		InitTimer();
	}

	protected void InitTimer()
	{
		m_endTimer = AddTimer(m_duration, (timer) => Finish());
	}

	protected virtual void Finish(MouseResponder mrsp = null)
	{
		if (m_finishing) return;
		m_finishing = true;
		int index = Array.IndexOf(START_SEQUENCE, gameObject.name);
		App.LoadLevel(START_SEQUENCE[Math.Min(index + 1, START_SEQUENCE.Length - 1)]);
	}
}
