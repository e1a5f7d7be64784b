// The plain stand-in for the Unity engine (not the engine itself; nothing is drawn): Renderer, Material,
// Shader, Texture, TextMesh and ParticleEmitter: only what the game sets or reads.
namespace UnityEngine
{
    public class Texture : Object { }

    public sealed class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }
    }

    public class Material : Object
    {
        internal Material() { }

        public Shader shader { set { } }
        public Texture mainTexture { set { } }
        public Color color { set { } }
        public void SetColor(string propertyName, Color color) { }
    }

    public class Renderer : Component
    {
        public bool enabled { get; set; } = true;
        public Material material { get; } = new Material();
    }

    public class MeshRenderer : Renderer { }

    public sealed class TextMesh : Component
    {
        public string text { get; set; } = string.Empty;
    }

    public class ParticleEmitter : Component
    {
        public bool enabled { set { } }
    }
}
