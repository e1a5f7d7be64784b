// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Renderer, Material,
// Shader, Texture, TextMesh and ParticleEmitter only hold their values.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Texture : Object
    {
        public int width { get; set; }
        public int height { get; set; }
    }

    public class Texture2D : Texture { }

    public sealed class Shader : Object
    {
        static readonly Dictionary<string, Shader> s_Shaders = new Dictionary<string, Shader>();

        public static Shader Find(string name)
        {
            if (!s_Shaders.TryGetValue(name, out Shader shader))
            {
                s_Shaders[name] = shader = new Shader { name = name };
            }
            return shader;
        }
    }

    public class Material : Object
    {
        Dictionary<string, Color> _Colors = new Dictionary<string, Color>();

        internal Material() : this(Shader.Find("Diffuse")) { }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = "Material";
        }

        public Material(Material source)
        {
            shader = source.shader;
            mainTexture = source.mainTexture;
            name = source.name;
            _Colors = new Dictionary<string, Color>(source._Colors);
        }

        public Shader shader { get; set; }
        public Texture mainTexture { get; set; }
        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string propertyName, Color color) { _Colors[propertyName] = color; }
        public Color GetColor(string propertyName) { return _Colors.TryGetValue(propertyName, out Color c) ? c : Color.white; }
    }

    public class Renderer : Component
    {
        bool _Enabled = true;
        Material _Material = new Material();

        public bool enabled { get { return _Enabled; } set { _Enabled = value; } }
        public Material material { get { return _Material; } set { _Material = value; } }
        public Material sharedMaterial { get { return _Material; } set { _Material = value; } }

        // Unity gives each renderer its own material instance: a clone does not share the original's.
        internal override void OnCloned()
        {
            if (null != (object)_Material)
            {
                _Material = new Material(_Material);
            }
        }
    }

    public class MeshRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
        public Color color { get; set; } = Color.white;
    }

    public class ParticleEmitter : Component
    {
        bool _Enabled = true;
        public bool enabled { get { return _Enabled; } set { _Enabled = value; } }
        public bool emit { get; set; } = true;
        public void ClearParticles() { }
    }
}
