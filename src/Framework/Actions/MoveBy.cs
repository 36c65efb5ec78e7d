/*
 * Moves a responder by a world offset, linearly over the duration.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>Moves the target by an offset in the world.</summary>
	public class MoveBy : ActionInterval
	{
		private readonly Vector3 m_delta;
		private Vector3 m_from;

		private MoveBy(float duration, Vector3 delta) : base(duration)
		{
			m_delta = delta;
		}

		public static MoveBy Create(float duration, Vector3 delta)
		{
			return new MoveBy(duration, delta);
		}

		protected override void OnStart()
		{
			// Taken again after each Reset, so a Repeat of this action three times moves the
			// target three offsets in all.
			m_from = m_target.transform.position;
		}

		protected override void Update(float t)
		{
			m_target.transform.position = m_from + m_delta * t;
		}
	}
}
