namespace Actions
{
	/// <summary>Runs an action over and over, until it is removed.</summary>
	public class Cyclic : Action
	{
		private readonly ActionInterval m_action;

		private Cyclic(ActionInterval action)
		{
			m_action = action;
		}

		public static Cyclic Create(ActionInterval action)
		{
			return new Cyclic(action);
		}

		protected override bool Advance(ref float dt)
		{
			if (m_action.Step(m_target, ref dt)) m_action.Reset();
			return false;
		}
	}
}
