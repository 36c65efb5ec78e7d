/*
 * Mirrors the scroll bar value on an optional digit sprite, e.g. value 0.37 shows frame 3.
 */
using UnityEngine;

public class Slider : ScrollBar
{
	[SerializeField]private Sprite m_spriteNumbers;


	protected override void UpdateKnobPosition()
	{
		base.UpdateKnobPosition();

		if(m_spriteNumbers != null)
		{
			m_spriteNumbers.frame = (int)(this.Value * 10f);
		}
	}
}
