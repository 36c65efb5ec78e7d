/*
 * Runs one ending action a set number of times, resetting it between runs.
 */
namespace Actions
{
	/// <summary>Runs an action a number of times.</summary>
	public class Repeat : ActionInterval
	{
		private readonly SingleAction m_action;
		private readonly int m_times;
		private int m_done;

		/// <summary>
		/// The zero duration is never read, since Advance is overridden.
		/// </summary>
		private Repeat(SingleAction action, int times) : base(0)
		{
			m_action = action;
			m_times = times;
		}

		public static Repeat Create(SingleAction action, int times)
		{
			return new Repeat(action, times);
		}

		internal override void Reset()
		{
			base.Reset();
			m_done = 0;
			m_action.Reset();
		}

		protected override bool Advance(ref float dt)
		{
			while (m_done < m_times)
			{
				// Leftover dt carries into the next run; e.g. three runs of a 0.01 s Nop with dt
				// 1/30 all end in one frame.
				if (!m_action.Step(m_target, ref dt)) return false;
				m_done++;
				m_action.Reset();
			}
			return true;
		}
	}
}
