/*
 * Holds the actions of one responder and steps each every frame, dropping each that reports done.
 */
using System.Collections.Generic;

namespace Actions
{
	/// <summary>The actions running on one responder, stepped in its update.</summary>
	public class ActionManager
	{
		private readonly MouseResponder m_owner;
		private readonly List<Action> m_actions = new List<Action>();

		public ActionManager(MouseResponder owner)
		{
			m_owner = owner;
		}

		public void Add(Action action)
		{
			m_actions.Add(action);
		}

		public void Update(float dt)
		{
			// Walks a copy, as a step can add or remove actions; Contains skips one removed
			// earlier this frame.
			foreach (Action action in m_actions.ToArray())
			{
				if (!m_actions.Contains(action)) continue;
				// Each action gets the whole frame; leftover time is not passed on to the next
				// action in the list.
				float time = dt;
				if (action.Step(m_owner, ref time)) m_actions.Remove(action);
				// Stops once a step has destroyed the owner.
				if (!m_owner) return;
			}
		}

		public void RemoveAllActions()
		{
			m_actions.Clear();
		}

		public void RemoveAllActionByType<T>() where T : Action
		{
			m_actions.RemoveAll(a => a is T);
		}
	}
}
