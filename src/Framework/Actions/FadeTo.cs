/*
 * Fades a GameElement's opacity linearly from its value at the start to a set value.
 */
namespace Actions
{
	/// <summary>Fades the target (a GameElement) to an opacity.</summary>
	public class FadeTo : ActionInterval
	{
		private readonly float m_to;
		private float m_from;

		protected FadeTo(float duration, float opacity) : base(duration)
		{
			m_to = opacity;
		}

		public static FadeTo Create(float duration, float opacity)
		{
			return new FadeTo(duration, opacity);
		}

		protected override void OnStart()
		{
			// Read at the first step, not at creation, so an earlier fade in a sequence is
			// counted; a target that is not a GameElement throws here.
			m_from = ((GameElement)m_target).opacity;
		}

		protected override void Update(float t)
		{
			((GameElement)m_target).opacity = m_from + (m_to - m_from) * t;
		}
	}
}
