// Stand-in for the Unity engine's renderers: they hold materials and an enabled flag, and draw
// nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material[] sharedMaterials = new Material[0];
        private Material[] _instances;

        /// <summary>
        /// This renderer's own copies of its materials, made on first use as Unity does.
        /// </summary>
        public Material[] materials
        {
            get
            {
                if (_instances == null)
                {
                    _instances = new Material[sharedMaterials.Length];
                    for (int i = 0; i < sharedMaterials.Length; i++)
                    {
                        _instances[i] = sharedMaterials[i] == null ? null : new Material(sharedMaterials[i]);
                    }
                }
                return _instances;
            }
        }

        public Material material
        {
            get { return materials.Length > 0 ? materials[0] : null; }
        }

        public Material sharedMaterial
        {
            get { return sharedMaterials.Length > 0 ? sharedMaterials[0] : null; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class TrailRenderer : Renderer
    {
        public float time = 5f;
    }
}
