using UnityEngine;

namespace Actions
{
	/// <summary>Tweens a Vector3 property (or field) of any object, found by name.</summary>
	public class Vector3Action : MemberAction<Vector3>
	{
		private Vector3Action(string property, object target, float duration, Vector3 from, Vector3 to) : base(property, target, duration, from, to)
		{
		}

		public static Vector3Action Create(string property, object target, float duration, Vector3 from, Vector3 to)
		{
			return new Vector3Action(property, target, duration, from, to);
		}

		protected override Vector3 Lerp(Vector3 from, Vector3 to, float t)
		{
			return Vector3.Lerp(from, to, t);
		}
	}
}
