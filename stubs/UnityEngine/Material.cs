// Stand-in for the Unity engine (UnityEngine.Material): named colour and texture-offset properties.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Material : Object
    {
        private readonly Dictionary<string, Color> _colors = new Dictionary<string, Color>();
        private readonly Dictionary<string, Vector2> _offsets = new Dictionary<string, Vector2>();

        public Material(string name)
        {
            this.name = name;
        }

        public Material(Material source)
        {
            name = source.name;
            _colors = new Dictionary<string, Color>(source._colors);
            _offsets = new Dictionary<string, Vector2>(source._offsets);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public bool HasProperty(string propertyName)
        {
            return _colors.ContainsKey(propertyName) || _offsets.ContainsKey(propertyName);
        }

        public void SetColor(string propertyName, Color value)
        {
            _colors[propertyName] = value;
        }

        public Color GetColor(string propertyName)
        {
            return _colors.TryGetValue(propertyName, out Color value) ? value : Color.white;
        }

        public void SetTextureOffset(string propertyName, Vector2 offset)
        {
            _offsets[propertyName] = offset;
        }

        public Vector2 GetTextureOffset(string propertyName)
        {
            return _offsets.TryGetValue(propertyName, out Vector2 value) ? value : Vector2.zero;
        }
    }
}
