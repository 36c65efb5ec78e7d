/*
 * Takes its duration and changes nothing, delaying what follows in a sequence.
 */
namespace Actions
{
	/// <summary>Waits.</summary>
	public class Nop : ActionInterval
	{
		private Nop(float duration) : base(duration)
		{
		}

		public static Nop Create(float duration)
		{
			return new Nop(duration);
		}
	}
}
