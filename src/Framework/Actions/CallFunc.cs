/*
 * Wraps a function as an action that runs it and ends in the same step.
 */
namespace Actions
{
	/// <summary>Calls a function, taking no time.</summary>
	public class CallFunc : SingleAction
	{
		private readonly System.Action m_func;

		private CallFunc(System.Action func)
		{
			m_func = func;
		}

		public static CallFunc Create(System.Action func)
		{
			return new CallFunc(func);
		}

		protected override bool Advance(ref float dt)
		{
			// Leaves dt untouched, so the next action in a sequence gets all of the frame.
			if (m_func != null) m_func();
			return true;
		}
	}
}
