/*
 * Turns a responder about z to an angle, taking the shorter way round.
 */
using UnityEngine;

namespace Actions
{
	/// <summary>Turns the target about z to an angle, the short way round.</summary>
	public class RotateTo : ActionInterval
	{
		private readonly float m_to;
		private float m_from;
		private float m_turn;

		private RotateTo(float duration, float angle) : base(duration)
		{
			m_to = angle;
		}

		public static RotateTo Create(float duration, float angle)
		{
			return new RotateTo(duration, angle);
		}

		protected override void OnStart()
		{
			m_from = m_target.transform.localEulerAngles.z;
			// Wraps the difference into -180 to 180: from 350 to 10, (-340 % 360 + 540) % 360 -
			// 180 = 20, so it turns +20 rather than -340.
			m_turn = ((m_to - m_from) % 360f + 540f) % 360f - 180f;
		}

		protected override void Update(float t)
		{
			Vector3 angles = m_target.transform.localEulerAngles;
			// Only z changes; x and y stay as they are in every update.
			m_target.transform.localEulerAngles = new Vector3(angles.x, angles.y, m_from + m_turn * t);
		}
	}
}
