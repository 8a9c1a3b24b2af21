// Stand-in for Unity's rendering types (Unity is not on this machine): nothing is drawn; renderers,
// materials, textures, particles, 3D text and canvases keep the values set on them. Camera gives
// Camera.main and screen rays (60-degree vertical field of view).
using System;

namespace UnityEngine
{
    public class Texture : Object
    {
    }

    public class Texture2D : Texture
    {
        private readonly byte[] m_Data;

        internal Texture2D(byte[] data)
        {
            m_Data = data;
        }

        // The bytes the texture was loaded from (no image decoding here).
        public byte[] GetRawTextureData()
        {
            return m_Data;
        }
    }

    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        public Material()
        {
        }

        public Material(Material source)
        {
            name = source.name;
            color = source.color;
        }

        public Color color { get; set; } = Color.white;

        // Nothing is drawn, so a texture offset changes nothing.
        public void SetTextureOffset(string name, Vector2 value)
        {
        }
    }

    public class Renderer : Component
    {
        private Material m_Material;
        [NonSerialized]
        private bool m_OwnMaterial;

        public bool enabled { get; set; } = true;

        // As in Unity, the first read gives this renderer its own copy of the material.
        public Material material
        {
            get
            {
                if (!m_OwnMaterial)
                {
                    m_Material = m_Material ? new Material(m_Material) : new Material();
                    m_Material.name += " (Instance)";
                    m_OwnMaterial = true;
                }
                return m_Material;
            }
            set
            {
                m_Material = value;
                m_OwnMaterial = true;
            }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
        [NonSerialized]
        private bool m_Playing;

        public float startSize { get; set; } = 1f;
        public float startSpeed { get; set; } = 5f;
        public bool isStopped { get { return !m_Playing; } }

        public void Play()
        {
            m_Playing = true;
        }

        public void Stop()
        {
            m_Playing = false;
        }
    }

    public enum FontStyle
    {
        Normal, Bold, Italic, BoldAndItalic
    }

    public class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public FontStyle fontStyle { get; set; }
    }

    public class Canvas : Behaviour
    {
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;
    }

    public class Camera : Behaviour
    {
        private const float FieldOfView = 60f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c.enabled && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // pos in pixels from the bottom-left corner of the screen.
        public Ray ScreenPointToRay(Vector3 pos)
        {
            float tanHalf = Mathf.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
            float aspect = (float)Screen.width / Screen.height;
            float nx = pos.x / Screen.width * 2f - 1f;
            float ny = pos.y / Screen.height * 2f - 1f;
            Vector3 local = new Vector3(nx * tanHalf * aspect, ny * tanHalf, 1f);
            return new Ray(transform.position, transform.rotation * local);
        }
    }
}
