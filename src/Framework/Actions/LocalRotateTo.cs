using UnityEngine;

namespace Actions
{
	/// <summary>Turns the target to local Euler angles.</summary>
	public class LocalRotateTo : ActionInterval
	{
		private readonly Vector3 m_to;
		private Vector3 m_from;

		private LocalRotateTo(float duration, Vector3 angles) : base(duration)
		{
			m_to = angles;
		}

		public static LocalRotateTo Create(float duration, Vector3 angles)
		{
			return new LocalRotateTo(duration, angles);
		}

		protected override void OnStart()
		{
			m_from = m_target.transform.localEulerAngles;
		}

		protected override void Update(float t)
		{
			m_target.transform.localEulerAngles = Vector3.Lerp(m_from, m_to, t);
		}
	}
}
