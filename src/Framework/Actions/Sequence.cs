/*
 * Runs ending actions in order, handing each one's leftover frame time to the next, so several can
 * end in one frame.
 */
namespace Actions
{
	/// <summary>Runs its actions one after another.</summary>
	public class Sequence : ActionInterval
	{
		private readonly SingleAction[] m_actions;
		private int m_index;

		private Sequence(SingleAction[] actions) : base(0)
		{
			m_actions = actions;
		}

		public static Sequence Create(params SingleAction[] actions)
		{
			return new Sequence(actions);
		}

		internal override void Reset()
		{
			base.Reset();
			m_index = 0;
			foreach (SingleAction action in m_actions) action.Reset();
		}

		protected override bool Advance(ref float dt)
		{
			while (m_index < m_actions.Length)
			{
				// Stops at the first that is not done and goes on from m_index next frame; an
				// empty list ends at once.
				if (!m_actions[m_index].Step(m_target, ref dt)) return false;
				m_index++;
			}
			return true;
		}
	}
}
