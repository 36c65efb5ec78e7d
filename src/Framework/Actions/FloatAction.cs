namespace Actions
{
	/// <summary>Tweens a float property (or field) of any object, found by name.</summary>
	public class FloatAction : MemberAction<float>
	{
		private FloatAction(string property, object target, float duration, float from, float to) : base(property, target, duration, from, to)
		{
		}

		public static FloatAction Create(string property, object target, float duration, float from, float to)
		{
			return new FloatAction(property, target, duration, from, to);
		}

		protected override float Lerp(float from, float to, float t)
		{
			return from + (to - from) * t;
		}
	}
}
