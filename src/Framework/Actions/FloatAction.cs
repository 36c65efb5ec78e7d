using System.Reflection;

namespace Actions
{
	/// <summary>Tweens a float property (or field) of any object, found by name.</summary>
	public class FloatAction : ActionInterval
	{
		private readonly string m_property;
		private readonly object m_object;
		private readonly float m_from;
		private readonly float m_to;

		private FloatAction(string property, object target, float duration, float from, float to) : base(duration)
		{
			m_property = property;
			m_object = target;
			m_from = from;
			m_to = to;
		}

		public static FloatAction Create(string property, object target, float duration, float from, float to)
		{
			return new FloatAction(property, target, duration, from, to);
		}

		protected override void Update(float t)
		{
			Member.Set(m_object, m_property, m_from + (m_to - m_from) * t);
		}
	}

	/// <summary>Sets a property or field by name.</summary>
	static class Member
	{
		internal static void Set(object target, string name, object value)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			PropertyInfo property = target.GetType().GetProperty(name, flags);
			if (property != null) property.SetValue(target, value, null);
			else target.GetType().GetField(name, flags).SetValue(target, value);
		}
	}
}
