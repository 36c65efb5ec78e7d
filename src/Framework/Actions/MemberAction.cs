using System.Reflection;

namespace Actions
{
	/// <summary>Tweens a property (or field) of any object, found by name, from one value to another.</summary>
	public abstract class MemberAction<T> : ActionInterval
	{
		private readonly string m_property;
		private readonly object m_object;
		private readonly T m_from;
		private readonly T m_to;

		protected MemberAction(string property, object target, float duration, T from, T to) : base(duration)
		{
			m_property = property;
			m_object = target;
			m_from = from;
			m_to = to;
		}

		/// <summary>The value at t (0 to 1) of the way from one value to the other.</summary>
		protected abstract T Lerp(T from, T to, float t);

		protected override void Update(float t)
		{
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			object value = Lerp(m_from, m_to, t);
			PropertyInfo property = m_object.GetType().GetProperty(m_property, flags);
			if (property != null) property.SetValue(m_object, value, null);
			else m_object.GetType().GetField(m_property, flags).SetValue(m_object, value);
		}
	}
}
