/*
 * Multiplies a responder's local scale by a factor, growing the multiplier linearly over the
 * duration.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>Multiplies the target's scale by a factor; its reverse divides by it.</summary>
	public class ScaleBy : ActionInterval
	{
		private readonly float m_factor;
		private Vector3 m_from;

		private ScaleBy(float duration, float factor) : base(duration)
		{
			m_factor = factor;
		}

		public static ScaleBy Create(float duration, float factor)
		{
			return new ScaleBy(duration, factor);
		}

		protected override void OnStart()
		{
			m_from = m_target.transform.localScale;
		}

		protected override void Update(float t)
		{
			// E.g. scale 2, factor 3: at t 0.5 the multiplier is 1 + 2 * 0.5 = 2, giving 4; at t 1
			// it gives 6.
			m_target.transform.localScale = m_from * (1f + (m_factor - 1f) * t);
		}

		public SingleAction Reverse()
		{
			// Run after the forward action, it takes 6 back to 2, since its start is read at its
			// own first step.
			return new ScaleBy(m_duration, 1f / m_factor);
		}
	}
}
