/*
 * Scales the target linearly over the duration from the local scale it has when the action first
 * steps to a fixed scale; the float overload gives x, y and z the same number.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>Scales the target to a scale (a number scales x, y and z alike).</summary>
	public class ScaleTo : ActionInterval
	{
		private readonly Vector3 m_to;
		private Vector3 m_from;

		private ScaleTo(float duration, Vector3 scale) : base(duration)
		{
			m_to = scale;
		}

		public static ScaleTo Create(float duration, float scale)
		{
			return new ScaleTo(duration, new Vector3(scale, scale, scale));
		}

		public static ScaleTo Create(float duration, Vector3 scale)
		{
			return new ScaleTo(duration, scale);
		}

		/// <summary>
		/// Read at the first step, and again after a Reset, so a rerun starts from the scale
		/// reached last.
		/// </summary>
		protected override void OnStart()
		{
			m_from = m_target.transform.localScale;
		}

		protected override void Update(float t)
		{
			// For example, going from 1 to 2 with t at 0.5 gives a scale of 1.5.
			m_target.transform.localScale = Vector3.Lerp(m_from, m_to, t);
		}
	}
}
