using UnityEngine;
using Actions;

/// <summary>
/// A positioned element: visibility (its renderer, and the visibility of the elements it sits in), opacity,
/// position and fades.
/// </summary>
public class GameElement : MouseResponder
{
	/// <summary>Length of FadeIn and FadeOut, in seconds.</summary>
	public const float FADE_TIME = 0.25f;

	[SerializeField] private bool m_visible = true;
	[SerializeField] private float m_opacity = 1f;

	public bool visible
	{
		get { return m_visible; }
		set
		{
			m_visible = value;
			Renderer r = GetComponent<Renderer>();
			if (r != null) r.enabled = value;
		}
	}

	/// <summary>Alpha of the element's own material or text.</summary>
	public float opacity
	{
		get { return m_opacity; }
		set
		{
			m_opacity = value;
			TextMesh text = GetComponent<TextMesh>();
			if (text != null)
			{
				Color c = text.color;
				c.a = value;
				text.color = c;
			}
			Renderer r = GetComponent<Renderer>();
			if (r != null && text == null)
			{
				Color c = r.material.color;
				c.a = value;
				r.material.color = c;
			}
		}
	}

	public float x
	{
		get { return transform.localPosition.x; }
		set { Vector3 p = transform.localPosition; transform.localPosition = new Vector3(value, p.y, p.z); }
	}

	public float y
	{
		get { return transform.localPosition.y; }
		set { Vector3 p = transform.localPosition; transform.localPosition = new Vector3(p.x, value, p.z); }
	}

	public float z
	{
		get { return transform.localPosition.z; }
		set { Vector3 p = transform.localPosition; transform.localPosition = new Vector3(p.x, p.y, value); }
	}

	public Vector2 pos
	{
		get { return transform.localPosition; }
		set { transform.localPosition = new Vector3(value.x, value.y, transform.localPosition.z); }
	}

	public virtual void Awake()
	{
	}

	public virtual void FadeIn(float to = 1)
	{
		Show();
		RunAction(FadeTo.Create(FADE_TIME, to));
	}

	public virtual void FadeOut()
	{
		RunAction(FadeTo.Create(FADE_TIME, 0f));
	}

	public void AttachTo(GameObject parent)
	{
		transform.SetParent(parent.transform, false);
	}

	protected override void SetShown(bool shown)
	{
		visible = shown;
	}

	/// <summary>Shown: its own renderer is on and no element it sits in (itself included) is hidden.</summary>
	public static bool IsShown(Component component)
	{
		Renderer r = component.GetComponent<Renderer>();
		if (r != null && !r.enabled) return false;
		for (Transform t = component.transform; t != null; t = t.parent)
		{
			foreach (GameElement e in t.GetComponents<GameElement>())
			{
				if (!e.m_visible) return false;
			}
		}
		return true;
	}
}
