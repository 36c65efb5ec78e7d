using UnityEngine;

/// <summary>A bar whose knob shows a Value from 0 to 1 along its length.</summary>
public class ScrollBar : GameElement
{
	[SerializeField] private Sprite m_knob;
	[SerializeField] private float m_length = 200f;

	private float m_value;

	public float Value
	{
		get { return m_value; }
		set
		{
			m_value = Mathf.Clamp01(value);
			UpdateKnobPosition();
		}
	}

	protected virtual void UpdateKnobPosition()
	{
		if (m_knob != null) m_knob.x = (m_value - 0.5f) * m_length;
	}
}
