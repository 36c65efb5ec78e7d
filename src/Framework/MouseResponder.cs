using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Actions;

/// <summary>
/// Base of every interactive object: mouse callbacks, per-frame DoUpdate, actions and timers. Once a frame
/// the responder under the cursor gets its mouse events: the frontmost one that is reachable (active,
/// shown, not ignoring the mouse, not frozen, in the top screen and not behind its input blocker, or in
/// front of the top screen when it belongs to none). The same delivery can be made to one responder by
/// name, for a host that clicks controls by name.
/// </summary>
public class MouseResponder : MonoBehaviourEx
{
	public System.Action<MouseResponder> onMouseClick;
	public System.Action<MouseResponder> onMouseDown;
	public System.Action<MouseResponder> onMouseUp;
	public System.Action<MouseResponder> onMouseEnter;
	public System.Action<MouseResponder> onMouseLeave;
	public bool ignoreMouse;
	/// <summary>Where a dragged piece was last put down.</summary>
	public Vector3 spriteEndPos;

	private ActionManager m_actionManager;

	private static readonly List<MouseResponder> s_responders = new List<MouseResponder>();
	private static int s_dispatchFrame = -1;
	private static MouseResponder s_hover;
	private static MouseResponder s_pressed;
	private static bool s_downDelivered;
	private static Vector2 s_lastPoint;

	public MouseResponder()
	{
		s_responders.Add(this);
	}

	public ActionManager actionManager
	{
		get
		{
			if (m_actionManager == null) m_actionManager = new ActionManager(this);
			return m_actionManager;
		}
	}

	void Update()
	{
		Dispatch();
		if (frozen) return;
		if (m_actionManager != null) m_actionManager.Update(Time.deltaTime);
		DoUpdate(Time.deltaTime);
	}

	public virtual void DoUpdate(float timeDelta)
	{
	}

	public void Show()
	{
		SetShown(true);
	}

	public void Hide()
	{
		SetShown(false);
	}

	protected virtual void SetShown(bool shown)
	{
		gameObject.SetActive(shown);
	}

	public virtual void Destroy()
	{
		Destroy(gameObject);
	}

	public Actions.Action RunAction(Actions.Action action)
	{
		actionManager.Add(action);
		return action;
	}

	/// <summary>Calls back once after time seconds; the timer stops while this object is frozen.</summary>
	public Timer AddTimer(float time, System.Action<Timer> callback)
	{
		Timer timer = gameObject.AddComponent<Timer>();
		timer.Init(time, callback, true);
		return timer;
	}

	/// <summary>The first T below this object, or the first one with that name.</summary>
	public T GetObject<T>(string name = null) where T : Component
	{
		return GetObjects<T>().FirstOrDefault(c => name == null || c.name == name);
	}

	public List<T> GetObjects<T>() where T : Component
	{
		List<T> found = new List<T>();
		Collect(transform, found);
		return found;
	}

	static void Collect<T>(Transform parent, List<T> found) where T : Component
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			if (!child.gameObject.activeInHierarchy) continue;
			found.AddRange(child.GetComponents<T>());
			Collect(child, found);
		}
	}

	// ---------------------------------------------------------------- mouse events

	protected virtual void MouseDown()
	{
		if (enabled && onMouseDown != null) onMouseDown(this);
	}

	protected virtual void MouseUp()
	{
		if (enabled && onMouseUp != null) onMouseUp(this);
	}

	protected virtual void MouseClick()
	{
		if (enabled && onMouseClick != null) onMouseClick(this);
	}

	protected virtual void MouseEnter()
	{
		if (enabled && onMouseEnter != null) onMouseEnter(this);
	}

	protected virtual void MouseLeave()
	{
		if (enabled && onMouseLeave != null) onMouseLeave(this);
	}

	/// <summary>The area the responder covers on the 1920x1080 screen; a plain responder covers a point.</summary>
	public virtual Rect screenRect
	{
		get
		{
			Vector3 p = transform.position;
			return new Rect(p.x, p.y, 0, 0);
		}
	}

	/// <summary>Whether the mouse can reach this responder now.</summary>
	public bool reachable
	{
		get
		{
			if (!this || ignoreMouse || frozen || !gameObject.activeInHierarchy || !GameElement.IsShown(this)) return false;
			Collider collider = GetComponent<Collider>();
			if (collider != null && !collider.enabled) return false;
			Rect r = screenRect;
			if (r.x > App.ScreenWidth || r.y > App.ScreenHeight || r.x + r.width < 0 || r.y + r.height < 0) return false;
			Screen top = App.screenStack.Top();
			Screen owner = OwnerScreen();
			if (owner != null)
			{
				MouseResponder blocker = owner.m_inputBlocker;
				return owner == top && (blocker == this || blocker == null || !blocker.gameObject.activeSelf);
			}
			return top == null || transform.position.z <= top.transform.position.z;
		}
	}

	Screen OwnerScreen()
	{
		for (Transform t = transform; t != null; t = t.parent)
		{
			Screen s = t.GetComponent<Screen>();
			if (s != null) return s;
		}
		return null;
	}

	static IEnumerable<MouseResponder> Reachable()
	{
		s_responders.RemoveAll(r => !r);
		return s_responders.Where(r => r.reachable).ToList();
	}

	/// <summary>The frontmost reachable responder covering the point.</summary>
	public static MouseResponder HitTest(Vector2 point)
	{
		MouseResponder best = null;
		foreach (MouseResponder r in Reachable())
		{
			if (!r.screenRect.Contains(point)) continue;
			if (best == null || r.transform.position.z <= best.transform.position.z) best = r;
		}
		return best;
	}

	/// <summary>The frontmost reachable responder of that name ("name#2" picks the second of several).</summary>
	public static MouseResponder Named(string name)
	{
		int index = 1;
		int hash = name.LastIndexOf('#');
		if (hash > 0 && int.TryParse(name.Substring(hash + 1), out index)) name = name.Substring(0, hash);
		return Reachable().Where(r => r.name == name).OrderBy(r => r.transform.position.z).Skip(index - 1).FirstOrDefault();
	}

	/// <summary>Names of the responders the mouse can reach now.</summary>
	public static IEnumerable<MouseResponder> Controls()
	{
		return Reachable();
	}

	public static void Enter(MouseResponder responder)
	{
		if (responder == s_hover) return;
		MouseResponder old = s_hover;
		s_hover = responder;
		if (old) old.MouseLeave();
		if (responder) responder.MouseEnter();
	}

	public static void Press(MouseResponder responder)
	{
		s_pressed = responder;
		if (responder) responder.MouseDown();
	}

	/// <summary>
	/// The button goes up over the responder; a click if it is the one that was pressed. Only then does the press
	/// take a text field's focus, so that a control clicked away from the field (a dialog's Cancel) acts first.
	/// </summary>
	public static void Release(MouseResponder responder)
	{
		MouseResponder pressed = s_pressed;
		s_pressed = null;
		if (responder) responder.MouseUp();
		if (responder == pressed && responder) responder.MouseClick();
		TextEdit.MousePressed(pressed);
	}

	/// <summary>Delivers a whole click (enter, down, up, click) to the responder, as the host does by name.</summary>
	public static void Click(MouseResponder responder)
	{
		Enter(responder);
		Press(responder);
		Release(responder);
	}

	/// <summary>A press delivered by name: the button-down seen by the next frame is this one.</summary>
	public static void PressByName(MouseResponder responder)
	{
		Enter(responder);
		Press(responder);
		s_downDelivered = true;
	}

	static void Dispatch()
	{
		if (s_dispatchFrame == Time.frameCount) return;
		s_dispatchFrame = Time.frameCount;
		Vector2 point = App.mousePosition2D;
		MouseResponder hit = HitTest(point);
		// The hover follows the mouse when it moves (a responder entered by name keeps it until then).
		if (point != s_lastPoint) Enter(hit);
		s_lastPoint = point;
		if (Input.GetMouseButtonDown(0))
		{
			if (s_downDelivered) s_downDelivered = false;
			else Press(hit);
		}
		App.UpdateMouseTracking();
		if (Input.GetMouseButtonUp(0))
		{
			Release(s_pressed && s_pressed.screenRect.Contains(point) ? s_pressed : hit);
		}
	}
}
