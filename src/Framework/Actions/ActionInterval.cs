namespace Actions
{
	/// <summary>An action that lasts a given time; Update gets the share of it that has passed (0 to 1).</summary>
	public abstract class ActionInterval : SingleAction
	{
		protected readonly float m_duration;
		private float m_elapsed;

		protected ActionInterval(float duration)
		{
			m_duration = duration;
		}

		internal override void Reset()
		{
			base.Reset();
			m_elapsed = 0;
		}

		protected override bool Advance(ref float dt)
		{
			m_elapsed += dt;
			if (m_elapsed >= m_duration)
			{
				dt = m_elapsed - m_duration;
				Update(1f);
				return true;
			}
			dt = 0;
			Update(m_elapsed / m_duration);
			return false;
		}

		protected virtual void Update(float t)
		{
		}
	}
}
