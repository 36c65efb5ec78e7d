using System;
using UnityEngine;

/// <summary>
/// Countdown component. timeToFire is the time left in seconds; when it reaches zero the callback runs.
/// The timer stands still while paused or while a MonoBehaviourEx on its object is frozen.
/// </summary>
public class Timer : MonoBehaviour
{
	/// <summary>The countdown that Init() starts: a level's default length, with nothing to call.</summary>
	public const float DEFAULT_TIME = 600f;

	public float timeToFire;

	private Action<Timer> m_onFire;
	private bool m_destroyOnFire;
	private bool m_paused;
	private bool m_running;

	public void Init()
	{
		Init(DEFAULT_TIME, null, false);
	}

	/// <summary>
	/// Starts counting down from time; destroyOnFire removes the timer once it has fired. A paused timer stays
	/// paused (the stars scene pauses its level timer for the tutorial before it sets the countdown).
	/// </summary>
	public void Init(float time, Action<Timer> onFire, bool destroyOnFire)
	{
		timeToFire = time;
		m_onFire = onFire;
		m_destroyOnFire = destroyOnFire;
		m_running = true;
	}

	public void Pause(bool pause)
	{
		m_paused = pause;
	}

	void Update()
	{
		if (!m_running || m_paused) return;
		foreach (MonoBehaviourEx owner in GetComponents<MonoBehaviourEx>())
		{
			if (owner.frozen) return;
		}
		timeToFire -= Time.deltaTime;
		if (timeToFire > 0) return;
		timeToFire = 0;
		m_running = false;
		if (m_onFire != null) m_onFire(this);
		// The callback may set the timer going again (timeToFire above zero).
		if (timeToFire > 0) m_running = true;
		else if (m_destroyOnFire) Destroy(this);
	}
}
