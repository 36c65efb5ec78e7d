// Stand-in for the Unity engine: meshes, renderers, colliders, text meshes, animations, materials and textures.
// Nothing is drawn; the components keep the state the game sets and reads.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Imitates Unity's rendering classes as plain state holders: meshes, materials and textures
    /// keep what is set, and the boxes of renderers and colliders are worked out from the transform
    /// and the mesh.
    /// </summary>
    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            Shader shader;
            // Any name gives a shader here, created and cached on first use; Unity returns null
            // for a shader it cannot find.
            if (!s_shaders.TryGetValue(name, out shader))
            {
                shader = new Shader();
                shader.name = name;
                s_shaders[name] = shader;
            }
            return shader;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<string, float> m_floats = new Dictionary<string, float>();

        public Material(Shader shader)
        {
            this.shader = shader;
            color = Color.white;
        }

        public Material(Material source) : this(source.shader)
        {
            color = source.color;
            mainTexture = source.mainTexture;
            foreach (KeyValuePair<string, float> pair in source.m_floats) m_floats[pair.Key] = pair.Value;
        }

        public Shader shader { get; set; }
        public Color color { get; set; }
        public Texture mainTexture { get; set; }

        public void SetFloat(string name, float value) { m_floats[name] = value; }
    }

    public sealed class Font : Object
    {
        public Font() { material = new Material(Shader.Find("GUI/Text Shader")); }

        public Material material { get; set; }
    }

    public class Texture : Object
    {
        protected int m_width, m_height;

        public virtual int width { get { return m_width; } }
        public virtual int height { get { return m_height; } }
    }

    /// <summary>Sizes come from the PNG header; pixel data of loaded images is not decoded (it reads as clear).</summary>
    public sealed class Texture2D : Texture
    {
        Color[] m_pixels;

        public Texture2D(int width, int height)
        {
            Resize(width, height);
        }

        void Resize(int width, int height)
        {
            m_width = width;
            m_height = height;
            m_pixels = new Color[Math.Max(0, width * height)];
        }

        public Color[] GetPixels(int x, int y, int blockWidth, int blockHeight)
        {
            if (x < 0 || y < 0 || blockWidth < 0 || blockHeight < 0 || x + blockWidth > m_width || y + blockHeight > m_height)
                throw new ArgumentException("Texture rectangle is out of bounds");
            Color[] block = new Color[blockWidth * blockHeight];
            for (int row = 0; row < blockHeight; row++)
                Array.Copy(m_pixels, (y + row) * m_width + x, block, row * blockWidth, blockWidth);
            return block;
        }

        public void SetPixels(Color[] colors)
        {
            if (colors.Length != m_pixels.Length) throw new ArgumentException("Array size must be at least width*height");
            Array.Copy(colors, m_pixels, colors.Length);
        }

        /// <summary>
        /// Empty here; Unity uploads the changed pixels to the GPU.
        /// </summary>
        public void Apply() { }

        /// <summary>Takes the size of a PNG image; false if the data is not a PNG.</summary>
        public bool LoadImage(byte[] data)
        {
            int w, h;
            // Only a PNG header is read and the pixels stay clear; Unity's LoadImage also decodes
            // JPG data and loads the image's pixels.
            if (!ReadPngSize(data, out w, out h)) return false;
            Resize(w, h);
            return true;
        }

        internal static bool ReadPngSize(byte[] data, out int width, out int height)
        {
            width = height = 0;
            byte[] signature = { 137, 80, 78, 71, 13, 10, 26, 10 };
            if (data.Length < 24) return false;
            for (int i = 0; i < signature.Length; i++) if (data[i] != signature[i]) return false;
            width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
            height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
            return true;
        }
    }

    public class TextAsset : Object
    {
        readonly string m_text;

        public TextAsset(string text) { m_text = text; }

        public string text { get { return m_text; } }
    }

    /// <summary>Keeps its vertices; as in Unity, assigning the triangles recalculates the bounds from them.</summary>
    public sealed class Mesh : Object
    {
        internal Bounds m_bounds;
        int[] m_triangles = new int[0];

        public Mesh() { vertices = new Vector3[0]; }

        public Vector3[] vertices { get; set; }

        public int[] triangles
        {
            get { return m_triangles; }
            set
            {
                m_triangles = value;
                Vector3 min = vertices.Length > 0 ? vertices[0] : Vector3.zero, max = min;
                foreach (Vector3 v in vertices)
                {
                    min = new Vector3(Math.Min(min.x, v.x), Math.Min(min.y, v.y), Math.Min(min.z, v.z));
                    max = new Vector3(Math.Max(max.x, v.x), Math.Max(max.y, v.y), Math.Max(max.z, v.z));
                }
                m_bounds = new Bounds((min + max) * 0.5f, max - min);
            }
        }
    }

    public sealed class MeshFilter : Component
    {
        internal Mesh m_sharedMesh;
        bool m_instanced;

        /// <summary>As in Unity, the first read gives this filter its own copy of the shared mesh (or a new mesh).</summary>
        public Mesh mesh
        {
            get
            {
                if (m_sharedMesh == null) m_sharedMesh = new Mesh();
                else if (!m_instanced) m_sharedMesh = new Mesh { vertices = m_sharedMesh.vertices, triangles = m_sharedMesh.triangles };
                m_instanced = true;
                return m_sharedMesh;
            }
        }

        internal override void CopyFrom(Component source)
        {
            m_sharedMesh = ((MeshFilter)source).m_sharedMesh;
        }
    }

    public class Renderer : Component
    {
        Material m_sharedMaterial;
        bool m_instanced;

        public Renderer() { enabled = true; }

        public bool enabled { get; set; }

        public Material sharedMaterial
        {
            get { return m_sharedMaterial; }
            set { m_sharedMaterial = value; m_instanced = false; }
        }

        /// <summary>As in Unity, the first read gives this renderer its own copy of the shared material.</summary>
        public Material material
        {
            get
            {
                if (m_sharedMaterial == null) m_sharedMaterial = new Material(Shader.Find("Standard"));
                else if (!m_instanced) m_sharedMaterial = new Material(m_sharedMaterial);
                m_instanced = true;
                return m_sharedMaterial;
            }
            set { sharedMaterial = value; }
        }

        /// <summary>The world box of the mesh of the object's MeshFilter (rotation left out); without one, an empty box.</summary>
        public Bounds bounds
        {
            get
            {
                MeshFilter filter = GetComponent<MeshFilter>();
                Bounds local = filter != null && filter.m_sharedMesh != null ? filter.m_sharedMesh.m_bounds : new Bounds();
                Vector3 scale = transform.lossyScale, size = Vector3.Scale(local.size, scale);
                return new Bounds(transform.position + Vector3.Scale(local.center, scale), new Vector3(Math.Abs(size.x), Math.Abs(size.y), Math.Abs(size.z)));
            }
        }

        internal override void CopyFrom(Component source)
        {
            Renderer r = (Renderer)source;
            enabled = r.enabled;
            m_sharedMaterial = r.m_sharedMaterial;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class LineRenderer : Renderer
    {
        Vector3[] m_positions = new Vector3[0];

        public void SetPosition(int index, Vector3 position)
        {
            m_positions[index] = position;
        }

        /// <summary>
        /// Unity sets the line's start and end colours; here the end colour is ignored and the
        /// start colour is written to the shared material.
        /// </summary>
        public void SetColors(Color start, Color end) { sharedMaterial.color = start; }
        /// <summary>
        /// Empty body: widths are not kept here, while Unity sets the line's start and end widths.
        /// </summary>
        public void SetWidth(float start, float end) { }

        public void SetVertexCount(int count)
        {
            Array.Resize(ref m_positions, count);
        }
    }

    public class Collider : Component
    {
        public Collider() { enabled = true; }

        public bool enabled { get; set; }

        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal override void CopyFrom(Component source)
        {
            enabled = ((Collider)source).enabled;
        }
    }

    public sealed class SphereCollider : Collider
    {
        public SphereCollider() { radius = 0.5f; }

        public float radius { get; set; }

        public override Bounds bounds
        {
            get
            {
                Vector3 s = transform.lossyScale;
                float scale = Math.Max(Math.Abs(s.x), Math.Max(Math.Abs(s.y), Math.Abs(s.z)));
                float d = 2 * radius * scale;
                return new Bounds(transform.position, new Vector3(d, d, d));
            }
        }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            radius = ((SphereCollider)source).radius;
        }
    }

    /// <summary>Its box is the renderer's on the same object.</summary>
    public sealed class MeshCollider : Collider
    {
        public override Bounds bounds
        {
            get
            {
                Renderer r = GetComponent<Renderer>();
                // Unity takes a mesh collider's box from the collider's own mesh, not from the
                // renderer.
                return r != null ? r.bounds : base.bounds;
            }
        }
    }

    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public TextMesh() { text = string.Empty; lineSpacing = 1; }

        public string text { get; set; }
        public Font font { get; set; }
        public float lineSpacing { get; set; }
        public float characterSize { get; set; }
        public TextAlignment alignment { get; set; }
        public TextAnchor anchor { get; set; }
        public Color color { get; set; }

        internal override void CopyFrom(Component source)
        {
            TextMesh t = (TextMesh)source;
            text = t.text;
            font = t.font;
            lineSpacing = t.lineSpacing;
            characterSize = t.characterSize;
            alignment = t.alignment;
            anchor = t.anchor;
            color = t.color;
        }
    }

    public sealed class AnimationClip : Object
    {
    }

    /// <summary>Keeps its clips; it plays nothing.</summary>
    public sealed class Animation : Behaviour
    {
        readonly Dictionary<string, AnimationClip> m_clips = new Dictionary<string, AnimationClip>();

        public AnimationClip clip { get; set; }

        public void AddClip(AnimationClip clip, string newName)
        {
            m_clips[newName] = clip;
        }

        internal override void CopyFrom(Component source)
        {
            base.CopyFrom(source);
            Animation a = (Animation)source;
            clip = a.clip;
            foreach (KeyValuePair<string, AnimationClip> pair in a.m_clips) m_clips[pair.Key] = pair.Value;
        }
    }
}
