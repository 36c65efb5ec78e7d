namespace Actions
{
	/// <summary>Fades the target in to full opacity.</summary>
	public class FadeIn : FadeTo
	{
		private FadeIn(float duration) : base(duration, 1f)
		{
		}

		public static FadeIn Create(float duration)
		{
			return new FadeIn(duration);
		}
	}
}
