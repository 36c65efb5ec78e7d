using System.Collections.Generic;
using System.Linq;

/// <summary>
/// The open screens, the last one on top. The screen below a new top is frozen and gets OnResignTop; when
/// the top is popped, the one below is unfrozen and gets OnBecameTop.
/// </summary>
public class ScreenStack
{
	private readonly List<Screen> m_screens = new List<Screen>();

	public Screen Top()
	{
		m_screens.RemoveAll(s => !s);
		return m_screens.LastOrDefault();
	}

	public IEnumerable<Screen> Screens()
	{
		m_screens.RemoveAll(s => !s);
		return m_screens.AsEnumerable().Reverse().ToList();
	}

	public void Push(Screen screen)
	{
		Screen below = Top();
		m_screens.Add(screen);
		if (below != null)
		{
			below.OnResignTop();
			below.Freeze();
		}
		screen.OnBecameTop();
	}

	/// <summary>Takes the screen off the stack, lets it leave and destroys it.</summary>
	public void Pop(Screen screen)
	{
		if (!m_screens.Contains(screen)) return;
		bool wasTop = Top() == screen;
		m_screens.Remove(screen);
		screen.OnLeave();
		screen.Destroy();
		Screen top = Top();
		if (wasTop && top != null)
		{
			top.UnFreeze();
			top.OnBecameTop();
		}
	}

	/// <summary>Every screen leaves and is destroyed, top first.</summary>
	public void Clear()
	{
		foreach (Screen screen in Screens())
		{
			m_screens.Remove(screen);
			screen.OnLeave();
			screen.Destroy();
		}
	}
}
