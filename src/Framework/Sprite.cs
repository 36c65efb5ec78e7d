using UnityEngine;

/// <summary>
/// A textured quad with an optional sprite sheet (colsCount x rowsCount frames played at FPS), a hot spot
/// (the point of the quad that sits at the object's position, from its lower left corner) and a size that
/// is the frame size of its texture unless set.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[RequireComponent(typeof(MeshCollider))]
public class Sprite : GameElement
{
	private const string DEFAULT_SHADER = "vexillum/Sprites/Normal";

	/// <summary>Hit mask data of the picture (none ships); the whole rectangle is hit.</summary>
	public TextAsset hitTestMap;
	public Vector2 m_hotSpot;
	public int colsCount = 1;
	public int rowsCount = 1;
	public int framesCount = 1;
	public float FPS = 25f;
	/// <summary>Draw order that overrides the material's; higher draws later.</summary>
	public int FixedRenderQueue;
	public System.Action onFinish;

	[SerializeField] private Vector2 m_size;
	[SerializeField] private bool m_sizeSet;
	[SerializeField] private int m_frame;
	[SerializeField] private ChangeType m_autoPlayType = ChangeType.None;
	private ChangeType m_playing = ChangeType.None;
	private float m_playTime;

	public static Sprite Create(string name, Shader shader, Texture texture)
	{
		GameObject go = new GameObject(name);
		Sprite sprite = go.AddComponent<Sprite>();
		sprite.GetComponent<Renderer>().sharedMaterial = new Material(shader != null ? shader : Shader.Find(DEFAULT_SHADER));
		sprite.texture = texture;
		return sprite;
	}

	public static Sprite Create(string name, Shader shader, Texture texture, Vector2 size)
	{
		Sprite sprite = Create(name, shader, texture);
		sprite.size = size;
		sprite.Resize();
		return sprite;
	}

	Material sharedMaterial
	{
		get
		{
			Renderer r = GetComponent<Renderer>();
			if (r.sharedMaterial == null) r.sharedMaterial = new Material(Shader.Find(DEFAULT_SHADER));
			return r.sharedMaterial;
		}
	}

	public Texture texture
	{
		get { return sharedMaterial.mainTexture; }
		set
		{
			sharedMaterial.mainTexture = value;
			Resize();
		}
	}

	public Material material
	{
		get { return GetComponent<Renderer>().material; }
	}

	/// <summary>Frame size: the set size, or the texture divided into its columns and rows.</summary>
	public Vector2 size
	{
		get
		{
			if (m_sizeSet) return m_size;
			Texture t = texture;
			if (t == null) return Vector2.zero;
			return new Vector2((float)t.width / Mathf.Abs(colsCount == 0 ? 1 : colsCount), (float)t.height / Mathf.Abs(rowsCount == 0 ? 1 : rowsCount));
		}
		set
		{
			m_size = value;
			m_sizeSet = true;
		}
	}

	public float width
	{
		get { return size.x; }
		set { size = new Vector2(value, size.y); }
	}

	public float height
	{
		get { return size.y; }
		set { size = new Vector2(size.x, value); }
	}

	public Vector2 hotSpot
	{
		get { return m_hotSpot; }
		set { m_hotSpot = value; }
	}

	/// <summary>The object's scale in x and y.</summary>
	public Vector2 scale
	{
		get { return transform.localScale; }
		set { transform.localScale = new Vector3(value.x, value.y, transform.localScale.z); }
	}

	public int frame
	{
		get { return m_frame; }
		set { m_frame = value; }
	}

	/// <summary>Plays the sheet this way from now on; None stops it.</summary>
	public ChangeType autoPlayType
	{
		get { return m_autoPlayType; }
		set
		{
			m_autoPlayType = value;
			m_playing = value;
			m_playTime = 0;
		}
	}

	public void HotSpotToCenter()
	{
		m_hotSpot = size * 0.5f;
		Resize();
	}

	/// <summary>Rebuilds the quad for the current size and hot spot.</summary>
	public void Resize()
	{
		Vector2 s = size, h = m_hotSpot;
		Mesh mesh = GetComponent<MeshFilter>().mesh;
		mesh.vertices = new[] { new Vector3(-h.x, -h.y), new Vector3(s.x - h.x, -h.y), new Vector3(-h.x, s.y - h.y), new Vector3(s.x - h.x, s.y - h.y) };
		mesh.triangles = new[] { 0, 2, 1, 2, 3, 1 };
	}

	/// <summary>Plays the sheet from the first frame; onFinish is cleared and runs when a StartToEnd play ends.</summary>
	public Sprite PlayAnimation(ChangeType type)
	{
		onFinish = null;
		m_frame = 0;
		m_playing = type;
		m_playTime = 0;
		return this;
	}

	/// <summary>A copy under the same parent, with the same name.</summary>
	public Sprite Clone()
	{
		Sprite copy = Instantiate(this, transform.parent);
		copy.name = name;
		return copy;
	}

	public override void Awake()
	{
		base.Awake();
		Resize();
		if (m_autoPlayType != ChangeType.None) m_playing = m_autoPlayType;
	}

	public override void DoUpdate(float timeDelta)
	{
		base.DoUpdate(timeDelta);
		if (m_playing == ChangeType.None) return;
		m_playTime += timeDelta;
		int f = (int)(m_playTime * FPS);
		if (m_playing == ChangeType.StartToEndCycled)
		{
			m_frame = framesCount > 0 ? f % framesCount : 0;
		}
		else if (f >= framesCount - 1)
		{
			m_frame = framesCount - 1;
			m_playing = ChangeType.None;
			if (onFinish != null) onFinish();
		}
		else
		{
			m_frame = f;
		}
	}

	public override Rect screenRect
	{
		get
		{
			Vector3 p = transform.position;
			Vector3 s = transform.lossyScale;
			Vector2 sz = size;
			float w = Mathf.Abs(sz.x * s.x), h = Mathf.Abs(sz.y * s.y);
			return new Rect(p.x - m_hotSpot.x * Mathf.Abs(s.x), p.y - m_hotSpot.y * Mathf.Abs(s.y), w, h);
		}
	}
}
