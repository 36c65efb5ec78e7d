/*
 * Moves a responder to a fixed world position, linearly over the duration.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>Moves the target to a world position.</summary>
	public class MoveTo : ActionInterval
	{
		private readonly Vector3 m_to;
		private Vector3 m_from;

		private MoveTo(float duration, Vector3 position) : base(duration)
		{
			m_to = position;
		}

		public static MoveTo Create(float duration, Vector3 position)
		{
			return new MoveTo(duration, position);
		}

		protected override void OnStart()
		{
			// Taken at the first step and after each Reset, so a rerun starts from where the
			// target stands.
			m_from = m_target.transform.position;
		}

		protected override void Update(float t)
		{
			m_target.transform.position = Vector3.Lerp(m_from, m_to, t);
		}
	}
}
