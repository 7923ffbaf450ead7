// Stand-in for the rendering side of Unity, which draws nothing here: cameras, blank sprites and
// materials, renderers that can be switched off, and particle systems.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        /// <summary>
        /// The first enabled camera on an active object tagged MainCamera.
        /// </summary>
        public static Camera main => Engine.ActiveComponents().OfType<Camera>()
            .FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));
    }

    /// <summary>
    /// A blank sprite: only its name tells it apart.
    /// </summary>
    public class Sprite : Object
    {
    }

    public class Material : Object
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value)
        {
            _floats[name] = value;
        }
    }

    public class Renderer : Component
    {
        [field: SerializeField] public bool enabled { get; set; } = true;
        public Material sharedMaterial;
    }

    public class SpriteRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class ParticleSystem : Component
    {
    }
}
