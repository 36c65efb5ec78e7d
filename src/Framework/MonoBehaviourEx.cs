using UnityEngine;

/// <summary>
/// MonoBehaviour that can be frozen: a frozen object gets no DoUpdate, timers, actions or mouse input until
/// it is unfrozen.
/// </summary>
public class MonoBehaviourEx : MonoBehaviour
{
	bool m_frozen;

	public bool frozen
	{
		get { return m_frozen; }
	}

	public void Freeze()
	{
		if (m_frozen) return;
		m_frozen = true;
		OnFreeze();
	}

	public void UnFreeze()
	{
		if (!m_frozen) return;
		m_frozen = false;
		OnUnFreeze();
	}

	public virtual void OnFreeze()
	{
	}

	public virtual void OnUnFreeze()
	{
	}
}
