namespace Actions
{
	/// <summary>
	/// Something that changes its target over time, run each frame by the target's ActionManager. Step
	/// spends the frame's time and reports whether the action is done; time it did not need is handed back,
	/// so actions in a sequence follow one another within a frame.
	/// </summary>
	public abstract class Action
	{
		protected MouseResponder m_target;
		private bool m_started;

		/// <summary>Runs for dt seconds (less the time it leaves over); true once done.</summary>
		internal bool Step(MouseResponder target, ref float dt)
		{
			if (!m_started)
			{
				m_started = true;
				m_target = target;
				OnStart();
			}
			return Advance(ref dt);
		}

		/// <summary>Makes the action run again from its start.</summary>
		internal virtual void Reset()
		{
			m_started = false;
		}

		protected virtual void OnStart()
		{
		}

		protected abstract bool Advance(ref float dt);
	}
}
