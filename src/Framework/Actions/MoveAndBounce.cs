using UnityEngine;

namespace Actions
{
	/// <summary>Moves the target to a world position, overshooting a little and settling back.</summary>
	public class MoveAndBounce : ActionInterval
	{
		/// <summary>Share of the way the target overshoots, and the share of the time the bounce takes.</summary>
		public const float OVERSHOOT = 0.1f;
		public const float BOUNCE_TIME = 0.25f;

		private readonly Vector3 m_to;
		private Vector3 m_from;

		private MoveAndBounce(float duration, Vector3 position) : base(duration)
		{
			m_to = position;
		}

		public static MoveAndBounce Create(float duration, Vector3 position)
		{
			return new MoveAndBounce(duration, position);
		}

		protected override void OnStart()
		{
			m_from = m_target.transform.position;
		}

		protected override void Update(float t)
		{
			Vector3 beyond = m_to + (m_to - m_from) * OVERSHOOT;
			float split = 1f - BOUNCE_TIME;
			m_target.transform.position = t < split
				? Vector3.Lerp(m_from, beyond, t / split)
				: Vector3.Lerp(beyond, m_to, (t - split) / BOUNCE_TIME);
		}
	}
}
