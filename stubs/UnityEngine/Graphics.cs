// Stand-in for Unity's rendering-side objects: Shader, Material, Texture2D, Sprite, renderers, TextMesh, RenderSettings, QualitySettings,
// SystemInfo, Cursor (Unity cannot be had here). Nothing is drawn; the objects keep the values the game sets and reads.
// Host API: Shader.Find(name), new Material(shader) (set material.color to give it a _Color), new Texture2D(w, h), Sprite.Create(...).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On
    }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public sealed class Shader : Object
    {
        private Shader()
        {
        }

        /// <summary>
        /// Each call makes a new Shader with the given name, while Unity returns null for a name it
        /// cannot find and the same shader object for repeated calls with one name.
        /// </summary>
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        [SerializeField] private Shader _shader;
        [SerializeField] private List<string> _colorNames = new List<string>();
        [SerializeField] private List<Color> _colors = new List<Color>();

        private Material()
        {
        }

        public Material(Shader shader) => _shader = shader;

        public Material(Material source)
        {
            name = source.name;
            _shader = source._shader;
            _colorNames.AddRange(source._colorNames);
            _colors.AddRange(source._colors);
        }

        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }

        /// <summary>
        /// True here only for color names set so far on this material, while Unity answers for
        /// every property the shader declares.
        /// </summary>
        public bool HasProperty(string propertyName) => _colorNames.Contains(propertyName);

        public void SetColor(string propertyName, Color value)
        {
            int i = _colorNames.IndexOf(propertyName);
            if (i >= 0) _colors[i] = value;
            else
            {
                _colorNames.Add(propertyName);
                _colors.Add(value);
            }
        }

        public Color GetColor(string propertyName)
        {
            int i = _colorNames.IndexOf(propertyName);
            return i >= 0 ? _colors[i] : new Color(0f, 0f, 0f, 0f);
        }
    }

    public enum TextureFormat
    {
        RGBA32 = 4,
        ARGB32 = 5
    }

    public class Texture : Object
    {
    }

    public sealed class Texture2D : Texture
    {
        [SerializeField] private int _width;
        [SerializeField] private int _height;

        private Texture2D()
        {
        }

        public Texture2D(int width, int height) : this(width, height, TextureFormat.RGBA32, true)
        {
        }

        public Texture2D(int width, int height, TextureFormat textureFormat, bool mipChain)
        {
            _width = width;
            _height = height;
        }

        public int width { get => _width; set => _width = value; }
        public int height { get => _height; set => _height = value; }

        // Takes the size from PNG or JPEG data, as Unity's decoder would; other data fails as in Unity (8x8 error texture).
        public bool LoadImage(byte[] data)
        {
            if (data != null && data.Length >= 24 && data[0] == 0x89 && data[1] == 'P' && data[2] == 'N' && data[3] == 'G')
            {
                _width = (data[16] << 24) | (data[17] << 16) | (data[18] << 8) | data[19];
                _height = (data[20] << 24) | (data[21] << 16) | (data[22] << 8) | data[23];
                return true;
            }
            if (data != null && data.Length > 4 && data[0] == 0xFF && data[1] == 0xD8)
            {
                for (int i = 2; i + 9 < data.Length;)
                {
                    if (data[i] != 0xFF)
                    {
                        i++;
                        continue;
                    }
                    int marker = data[i + 1];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        _height = (data[i + 5] << 8) | data[i + 6];
                        _width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + ((data[i + 2] << 8) | data[i + 3]);
                }
            }
            _width = _height = 8;
            return false;
        }
    }

    public sealed class Sprite : Object
    {
        [SerializeField] private Texture2D _texture;
        [SerializeField] private Rect _rect;
        [SerializeField] private Vector2 _pivot;
        [SerializeField] private float _pixelsPerUnit = 100f;

        private Sprite()
        {
        }

        public Texture2D texture => _texture;
        public Rect rect => _rect;

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { _texture = texture, _rect = rect, _pivot = pivot, _pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
    }

    public class Renderer : Component
    {
        [SerializeField] private Material[] _sharedMaterials = new Material[0];
        [SerializeField] private ShadowCastingMode _shadowCastingMode = ShadowCastingMode.On;
        private bool _instanced;

        public ShadowCastingMode shadowCastingMode { get => _shadowCastingMode; set => _shadowCastingMode = value; }

        public Material sharedMaterial
        {
            get => _sharedMaterials.Length > 0 ? _sharedMaterials[0] : null;
            set
            {
                if (_sharedMaterials.Length == 0) _sharedMaterials = new Material[1];
                _sharedMaterials[0] = value;
                _instanced = false;
            }
        }

        public Material[] sharedMaterials
        {
            get => (Material[])_sharedMaterials.Clone();
            set
            {
                _sharedMaterials = (Material[])value.Clone();
                _instanced = false;
            }
        }

        // As in Unity, the first use of material(s) gives this renderer its own copies of the shared materials.
        public Material material
        {
            get => materials.FirstOrDefault();
            set => sharedMaterial = value;
        }

        public Material[] materials
        {
            get
            {
                if (!_instanced)
                {
                    _instanced = true;
                    for (int i = 0; i < _sharedMaterials.Length; i++)
                        if (_sharedMaterials[i] != null)
                            _sharedMaterials[i] = new Material(_sharedMaterials[i]) { name = _sharedMaterials[i].name + " (Instance)" };
                }
                return (Material[])_sharedMaterials.Clone();
            }
            set => sharedMaterials = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] private string _text = "";

        public string text { get => _text; set => _text = value; }
    }

    public static class RenderSettings
    {
        public static Color fogColor { get; set; } = Color.gray;
    }

    public static class QualitySettings
    {
        private static int _level = 3;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };

        public static void SetQualityLevel(int index) => _level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    // No graphics device exists here; the graphics figures are those of a modest desktop GPU.
    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        public static int graphicsShaderLevel => 50;
        public static int graphicsMemorySize => 1024;
    }

    public enum CursorMode
    {
        Auto
    }

    public static class Cursor
    {
        public static Texture2D texture { get; private set; }

        /// <summary>
        /// The hotspot and cursor mode are ignored here and only the texture is kept, whereas Unity
        /// uses the hotspot as the click point.
        /// </summary>
        public static void SetCursor(Texture2D cursorTexture, Vector2 hotspot, CursorMode cursorMode) => texture = cursorTexture;
    }
}
