using UnityEngine;

namespace Actions
{
	/// <summary>Tweens a Vector3 property (or field) of any object, found by name.</summary>
	public class Vector3Action : ActionInterval
	{
		private readonly string m_property;
		private readonly object m_object;
		private readonly Vector3 m_from;
		private readonly Vector3 m_to;

		private Vector3Action(string property, object target, float duration, Vector3 from, Vector3 to) : base(duration)
		{
			m_property = property;
			m_object = target;
			m_from = from;
			m_to = to;
		}

		public static Vector3Action Create(string property, object target, float duration, Vector3 from, Vector3 to)
		{
			return new Vector3Action(property, target, duration, from, to);
		}

		protected override void Update(float t)
		{
			Member.Set(m_object, m_property, Vector3.Lerp(m_from, m_to, t));
		}
	}
}
