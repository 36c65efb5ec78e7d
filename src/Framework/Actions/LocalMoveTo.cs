/*
 * Moves a responder to a position relative to its parent, linearly over the duration.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>Moves the target to a position in its parent.</summary>
	public class LocalMoveTo : ActionInterval
	{
		private readonly Vector3 m_to;
		private Vector3 m_from;

		private LocalMoveTo(float duration, Vector3 position) : base(duration)
		{
			m_to = position;
		}

		public static LocalMoveTo Create(float duration, Vector3 position)
		{
			return new LocalMoveTo(duration, position);
		}

		protected override void OnStart()
		{
			// Taken at the first step and again after each Reset; e.g. from (0,0,0) to (10,0,0),
			// halfway gives (5,0,0).
			m_from = m_target.transform.localPosition;
		}

		protected override void Update(float t)
		{
			m_target.transform.localPosition = Vector3.Lerp(m_from, m_to, t);
		}
	}
}
