// Stand-in for Unity's rendering-side objects: Shader, Material, Texture2D, Sprite, renderers, TextMesh, QualitySettings, SystemInfo, Cursor
// (Unity cannot be had here). Nothing is drawn; the objects keep the values the game sets and reads.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Rendering
{
    public enum ShadowCastingMode
    {
        Off,
        On,
        TwoSided,
        ShadowsOnly
    }
}

namespace UnityEngine
{
    using UnityEngine.Rendering;

    public sealed class Shader : Object
    {
        private static readonly Dictionary<string, int> _ids = new Dictionary<string, int>();

        private Shader()
        {
        }

        public static Shader Find(string name) => new Shader { name = name };

        public static int PropertyToID(string name)
        {
            if (!_ids.TryGetValue(name, out int id)) _ids[name] = id = _ids.Count + 1;
            return id;
        }

        internal static string NameOf(int id) => _ids.First(p => p.Value == id).Key;
    }

    public class Material : Object
    {
        [SerializeField] private Shader _shader;
        [SerializeField] private List<string> _colorNames = new List<string>();
        [SerializeField] private List<Color> _colors = new List<Color>();
        [SerializeField] private List<string> _floatNames = new List<string>();
        [SerializeField] private List<float> _floats = new List<float>();
        [SerializeField] private Texture _mainTexture;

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
            _floatNames.AddRange(source._floatNames);
            _floats.AddRange(source._floats);
            _mainTexture = source._mainTexture;
        }

        public Shader shader { get => _shader; set => _shader = value; }
        public Color color { get => GetColor("_Color"); set => SetColor("_Color", value); }
        public Texture mainTexture { get => _mainTexture; set => _mainTexture = value; }

        public bool HasProperty(string propertyName) => _colorNames.Contains(propertyName) || _floatNames.Contains(propertyName);
        public bool HasProperty(int nameID) => HasProperty(Shader.NameOf(nameID));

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

        public void SetColor(int nameID, Color value) => SetColor(Shader.NameOf(nameID), value);

        public Color GetColor(string propertyName)
        {
            int i = _colorNames.IndexOf(propertyName);
            return i >= 0 ? _colors[i] : new Color(0f, 0f, 0f, 0f);
        }

        public Color GetColor(int nameID) => GetColor(Shader.NameOf(nameID));

        public void SetFloat(string propertyName, float value)
        {
            int i = _floatNames.IndexOf(propertyName);
            if (i >= 0) _floats[i] = value;
            else
            {
                _floatNames.Add(propertyName);
                _floats.Add(value);
            }
        }

        public void SetFloat(int nameID, float value) => SetFloat(Shader.NameOf(nameID), value);

        public float GetFloat(string propertyName)
        {
            int i = _floatNames.IndexOf(propertyName);
            return i >= 0 ? _floats[i] : 0f;
        }

        public float GetFloat(int nameID) => GetFloat(Shader.NameOf(nameID));
    }

    public enum TextureFormat
    {
        Alpha8 = 1,
        RGB24 = 3,
        RGBA32 = 4,
        ARGB32 = 5
    }

    public enum FilterMode
    {
        Point,
        Bilinear,
        Trilinear
    }

    public enum TextureWrapMode
    {
        Repeat,
        Clamp,
        Mirror,
        MirrorOnce
    }

    public class Texture : Object
    {
        public virtual int width { get; set; }
        public virtual int height { get; set; }
        public FilterMode filterMode { get; set; } = FilterMode.Bilinear;
        public TextureWrapMode wrapMode { get; set; }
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
            format = textureFormat;
        }

        public override int width { get => _width; set => _width = value; }
        public override int height { get => _height; set => _height = value; }
        public TextureFormat format { get; private set; }

        public static Texture2D whiteTexture => new Texture2D(4, 4) { name = "white" };

        // Reads the size from PNG or JPEG data, as Unity's decoder would; anything else fails like Unity (8x8 error texture).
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
                    int len = (data[i + 2] << 8) | data[i + 3];
                    if (marker >= 0xC0 && marker <= 0xCF && marker != 0xC4 && marker != 0xC8 && marker != 0xCC)
                    {
                        _height = (data[i + 5] << 8) | data[i + 6];
                        _width = (data[i + 7] << 8) | data[i + 8];
                        return true;
                    }
                    i += 2 + len;
                }
            }
            _width = _height = 8;
            return false;
        }

        public void Apply()
        {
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
        public Rect textureRect => _rect;
        public Vector2 pivot => _pivot;
        public float pixelsPerUnit => _pixelsPerUnit;
        public Bounds bounds => new Bounds(Vector3.zero, new Vector3(_rect.width / _pixelsPerUnit, _rect.height / _pixelsPerUnit, 0f));

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) => Create(texture, rect, pivot, 100f);

        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot, float pixelsPerUnit) =>
            new Sprite { _texture = texture, _rect = rect, _pivot = pivot, _pixelsPerUnit = pixelsPerUnit, name = texture != null ? texture.name : "" };
    }

    public class Renderer : Component
    {
        [SerializeField] private bool _enabled = true;
        [SerializeField] private Material[] _sharedMaterials = new Material[0];
        [SerializeField] private ShadowCastingMode _shadowCastingMode = ShadowCastingMode.On;
        [SerializeField] private bool _receiveShadows = true;
        [SerializeField] private int _sortingOrder;
        private bool _instanced;

        public bool enabled { get => _enabled; set => _enabled = value; }
        public bool isVisible => _enabled && _gameObject.activeInHierarchy;
        public ShadowCastingMode shadowCastingMode { get => _shadowCastingMode; set => _shadowCastingMode = value; }
        public bool receiveShadows { get => _receiveShadows; set => _receiveShadows = value; }
        public int sortingOrder { get => _sortingOrder; set => _sortingOrder = value; }
        public string sortingLayerName { get; set; } = "Default";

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

        public Bounds bounds => new Bounds(transform.position, transform.lossyScale);
    }

    public class MeshRenderer : Renderer
    {
    }

    public class SkinnedMeshRenderer : Renderer
    {
    }

    public class SpriteRenderer : Renderer
    {
        [SerializeField] private Sprite _sprite;
        [SerializeField] private Color _color = Color.white;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public Color color { get => _color; set => _color = value; }
        public bool flipX { get; set; }
        public bool flipY { get; set; }
    }

    public enum TextAnchor
    {
        UpperLeft,
        UpperCenter,
        UpperRight,
        MiddleLeft,
        MiddleCenter,
        MiddleRight,
        LowerLeft,
        LowerCenter,
        LowerRight
    }

    public sealed class TextMesh : Component
    {
        [SerializeField] private string _text = "";
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private int _fontSize;
        [SerializeField] private float _characterSize = 1f;

        public string text { get => _text; set => _text = value; }
        public Color color { get => _color; set => _color = value; }
        public int fontSize { get => _fontSize; set => _fontSize = value; }
        public float characterSize { get => _characterSize; set => _characterSize = value; }
        public TextAnchor anchor { get; set; }
    }

    public static class RenderSettings
    {
        public static bool fog { get; set; }
        public static Color fogColor { get; set; } = Color.gray;
        public static Color ambientLight { get; set; } = Color.gray;
    }

    public static class QualitySettings
    {
        private static int _level = 3;

        public static string[] names => new[] { "Very Low", "Low", "Medium", "High", "Very High", "Ultra" };
        public static int vSyncCount { get; set; }

        public static int GetQualityLevel() => _level;
        public static void SetQualityLevel(int index) => SetQualityLevel(index, true);
        public static void SetQualityLevel(int index, bool applyExpensiveChanges) => _level = Mathf.Clamp(index, 0, names.Length - 1);
    }

    // No graphics device exists here; the graphics figures are those of a modest desktop GPU.
    public static class SystemInfo
    {
        public static int processorCount => Environment.ProcessorCount;
        public static int systemMemorySize => (int)(GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024));
        public static int graphicsShaderLevel => 50;
        public static int graphicsMemorySize => 1024;
        public static string operatingSystem => Environment.OSVersion.ToString();
        public static string deviceModel => Environment.MachineName;
        public static string deviceUniqueIdentifier => Environment.MachineName;
    }

    public enum CursorMode
    {
        Auto,
        ForceSoftware
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static bool visible { get; set; } = true;
        public static CursorLockMode lockState { get; set; }
        public static Texture2D Current { get; private set; }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode) => Current = texture;
    }
}
