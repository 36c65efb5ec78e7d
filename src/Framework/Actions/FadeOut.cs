namespace Actions
{
	/// <summary>Fades the target out to nothing.</summary>
	public class FadeOut : FadeTo
	{
		private FadeOut(float duration) : base(duration, 0f)
		{
		}

		public static FadeOut Create(float duration)
		{
			return new FadeOut(duration);
		}
	}
}
