// Stand-in for Unity's uGUI (UnityEngine.UI) (Unity cannot be had here). Nothing is drawn; components keep state and raise their events.
// Host API: Button.Press() clicks a button (onClick runs only when the button is active in the hierarchy, enabled and interactable;
// returns whether it ran), Toggle.Press() clicks a toggle the same way; Toggle.isOn / Slider.value / ScrollRect positions set by the
// host fire onValueChanged as in Unity.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : MonoBehaviour
    {
        [SerializeField] private Color _color = Color.white;
        [SerializeField] private bool _raycastTarget = true;
        [SerializeField] private Material _material;

        public virtual Color color { get => _color; set => _color = value; }
        public virtual bool raycastTarget { get => _raycastTarget; set => _raycastTarget = value; }
        public virtual Material material { get => _material; set => _material = value; }
        public RectTransform rectTransform => transform as RectTransform;

        public virtual void SetNativeSize()
        {
        }

        public void SetAllDirty()
        {
        }

        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
        {
            var c = _color;
            c.a = alpha;
            _color = c;
        }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) =>
            _color = useAlpha ? targetColor : new Color(targetColor.r, targetColor.g, targetColor.b, _color.a);
    }

    public abstract class MaskableGraphic : Graphic
    {
        public bool maskable { get; set; } = true;
    }

    public class Image : MaskableGraphic
    {
        public enum Type
        {
            Simple,
            Sliced,
            Tiled,
            Filled
        }

        public enum FillMethod
        {
            Horizontal,
            Vertical,
            Radial90,
            Radial180,
            Radial360
        }

        [SerializeField] private Sprite _sprite;
        [SerializeField] private Type _type;
        [SerializeField] private float _fillAmount = 1f;
        [SerializeField] private FillMethod _fillMethod = FillMethod.Radial360;
        [SerializeField] private int _fillOrigin;
        [SerializeField] private bool _fillClockwise = true;
        [SerializeField] private bool _preserveAspect;
        private Sprite _overrideSprite;

        public Sprite sprite { get => _sprite; set => _sprite = value; }
        public Sprite overrideSprite { get => _overrideSprite != null ? _overrideSprite : _sprite; set => _overrideSprite = value; }
        public Type type { get => _type; set => _type = value; }
        public float fillAmount { get => _fillAmount; set => _fillAmount = Mathf.Clamp01(value); }
        public FillMethod fillMethod { get => _fillMethod; set => _fillMethod = value; }
        public int fillOrigin { get => _fillOrigin; set => _fillOrigin = value; }
        public bool fillClockwise { get => _fillClockwise; set => _fillClockwise = value; }
        public bool preserveAspect { get => _preserveAspect; set => _preserveAspect = value; }

        public override void SetNativeSize()
        {
            var s = overrideSprite;
            if (s != null && rectTransform != null) rectTransform.sizeDelta = s.rect.size;
        }
    }

    [Serializable]
    public struct SpriteState : IEquatable<SpriteState>
    {
        [SerializeField] private Sprite _highlightedSprite;
        [SerializeField] private Sprite _pressedSprite;
        [SerializeField] private Sprite _selectedSprite;
        [SerializeField] private Sprite _disabledSprite;

        public Sprite highlightedSprite { get => _highlightedSprite; set => _highlightedSprite = value; }
        public Sprite pressedSprite { get => _pressedSprite; set => _pressedSprite = value; }
        public Sprite selectedSprite { get => _selectedSprite; set => _selectedSprite = value; }
        public Sprite disabledSprite { get => _disabledSprite; set => _disabledSprite = value; }

        public bool Equals(SpriteState o) => _highlightedSprite == o._highlightedSprite && _pressedSprite == o._pressedSprite
            && _selectedSprite == o._selectedSprite && _disabledSprite == o._disabledSprite;
    }

    public class Selectable : MonoBehaviour
    {
        public enum Transition
        {
            None,
            ColorTint,
            SpriteSwap,
            Animation
        }

        private static Selectable _selected;

        [SerializeField] private bool _interactable = true;
        [SerializeField] private Transition _transition = Transition.ColorTint;
        [SerializeField] private SpriteState _spriteState;
        [SerializeField] private Graphic _targetGraphic;

        public bool interactable { get => _interactable; set => _interactable = value; }
        public Transition transition { get => _transition; set => _transition = value; }
        public SpriteState spriteState { get => _spriteState; set => _spriteState = value; }
        public Graphic targetGraphic { get => _targetGraphic; set => _targetGraphic = value; }
        public Image image { get => _targetGraphic as Image; set => _targetGraphic = value; }
        public static Selectable currentSelected => _selected;

        public virtual bool IsInteractable() => _interactable;

        public virtual void Select() => _selected = this;

        // What a pointer click needs: active in the hierarchy, enabled and interactable.
        protected bool Clickable => isActiveAndEnabled && IsInteractable();
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        [SerializeField] private ButtonClickedEvent _onClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get => _onClick; set => _onClick = value; }

        public bool Press()
        {
            if (!Clickable) return false;
            _onClick.Invoke();
            return true;
        }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        [SerializeField] private bool _isOn;
        [SerializeField] private ToggleGroup _group;
        [SerializeField] private Graphic _graphic;
        [SerializeField] private ToggleEvent _onValueChanged = new ToggleEvent();

        public ToggleEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }
        public Graphic graphic { get => _graphic; set => _graphic = value; }

        public ToggleGroup group
        {
            get => _group;
            set
            {
                _group?.UnregisterToggle(this);
                _group = value;
                if (_group != null && isActiveAndEnabled) _group.RegisterToggle(this);
                if (_isOn && _group != null && isActiveAndEnabled) _group.NotifyToggleOn(this);
            }
        }

        public bool isOn
        {
            get => _isOn;
            set => Set(value, true);
        }

        public void SetIsOnWithoutNotify(bool value) => Set(value, false);

        private void Set(bool value, bool notify)
        {
            if (_isOn == value) return;
            _isOn = value;
            if (_graphic != null) _graphic.CrossFadeAlpha(value ? 1f : 0f, 0f, true);
            if (value && _group != null && isActiveAndEnabled) _group.NotifyToggleOn(this, notify);
            if (notify) _onValueChanged.Invoke(value);
        }

        public bool Press()
        {
            if (!Clickable) return false;
            if (_isOn && _group != null && !_group.allowSwitchOff && _group.IsRegistered(this)) return true;
            isOn = !_isOn;
            return true;
        }

        protected virtual void OnEnable()
        {
            if (_group == null) return;
            _group.RegisterToggle(this);
            if (_isOn) _group.NotifyToggleOn(this);
        }

        protected virtual void OnDisable() => _group?.UnregisterToggle(this);
    }

    public class ToggleGroup : MonoBehaviour
    {
        [SerializeField] private bool _allowSwitchOff;
        private readonly List<Toggle> _toggles = new List<Toggle>();

        public bool allowSwitchOff { get => _allowSwitchOff; set => _allowSwitchOff = value; }

        internal bool IsRegistered(Toggle t) => _toggles.Contains(t);

        public void RegisterToggle(Toggle toggle)
        {
            if (!_toggles.Contains(toggle)) _toggles.Add(toggle);
        }

        public void UnregisterToggle(Toggle toggle) => _toggles.Remove(toggle);

        public void NotifyToggleOn(Toggle toggle, bool sendCallback = true)
        {
            foreach (var t in _toggles.ToArray())
            {
                if (t == toggle) continue;
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }

        public bool AnyTogglesOn() => _toggles.Any(t => t.isOn);
        public IEnumerable<Toggle> ActiveToggles() => _toggles.Where(t => t.isOn);

        public void SetAllTogglesOff(bool sendCallback = true)
        {
            foreach (var t in _toggles.ToArray())
            {
                if (sendCallback) t.isOn = false;
                else t.SetIsOnWithoutNotify(false);
            }
        }
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        [SerializeField] private float _minValue;
        [SerializeField] private float _maxValue = 1f;
        [SerializeField] private bool _wholeNumbers;
        [SerializeField] private float _value;
        [SerializeField] private SliderEvent _onValueChanged = new SliderEvent();

        public SliderEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }
        public float minValue { get => _minValue; set { _minValue = value; Set(_value, true); } }
        public float maxValue { get => _maxValue; set { _maxValue = value; Set(_value, true); } }
        public bool wholeNumbers { get => _wholeNumbers; set { _wholeNumbers = value; Set(_value, true); } }

        public float value
        {
            get => _wholeNumbers ? Mathf.Round(_value) : _value;
            set => Set(value, true);
        }

        public float normalizedValue
        {
            get => Mathf.Approximately(_minValue, _maxValue) ? 0f : Mathf.InverseLerp(_minValue, _maxValue, value);
            set => this.value = Mathf.Lerp(_minValue, _maxValue, value);
        }

        public void SetValueWithoutNotify(float input) => Set(input, false);

        private void Set(float input, bool notify)
        {
            float v = Mathf.Clamp(input, Mathf.Min(_minValue, _maxValue), Mathf.Max(_minValue, _maxValue));
            if (_wholeNumbers) v = Mathf.Round(v);
            if (_value == v) return;
            _value = v;
            if (notify) _onValueChanged.Invoke(v);
        }
    }

    public class ScrollRect : MonoBehaviour
    {
        [Serializable]
        public class ScrollRectEvent : UnityEvent<Vector2>
        {
        }

        [SerializeField] private RectTransform _content;
        [SerializeField] private RectTransform _viewport;
        [SerializeField] private bool _horizontal = true;
        [SerializeField] private bool _vertical = true;
        [SerializeField] private Vector2 _normalizedPosition;
        [SerializeField] private ScrollRectEvent _onValueChanged = new ScrollRectEvent();

        public RectTransform content { get => _content; set => _content = value; }
        public RectTransform viewport { get => _viewport; set => _viewport = value; }
        public bool horizontal { get => _horizontal; set => _horizontal = value; }
        public bool vertical { get => _vertical; set => _vertical = value; }
        public ScrollRectEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }
        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition
        {
            get => _normalizedPosition;
            set
            {
                var v = new Vector2(Mathf.Clamp01(value.x), Mathf.Clamp01(value.y));
                if (v == _normalizedPosition) return;
                _normalizedPosition = v;
                _onValueChanged.Invoke(v);
            }
        }

        public float horizontalNormalizedPosition
        {
            get => _normalizedPosition.x;
            set => normalizedPosition = new Vector2(value, _normalizedPosition.y);
        }

        public float verticalNormalizedPosition
        {
            get => _normalizedPosition.y;
            set => normalizedPosition = new Vector2(_normalizedPosition.x, value);
        }

        public void StopMovement() => velocity = Vector2.zero;
    }

    public class CanvasScaler : MonoBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize,
            ScaleWithScreenSize,
            ConstantPhysicalSize
        }

        [SerializeField] private ScaleMode _uiScaleMode;
        [SerializeField] private Vector2 _referenceResolution = new Vector2(800f, 600f);
        [SerializeField] private float _matchWidthOrHeight;

        public ScaleMode uiScaleMode { get => _uiScaleMode; set => _uiScaleMode = value; }
        public Vector2 referenceResolution { get => _referenceResolution; set => _referenceResolution = value; }
        public float matchWidthOrHeight { get => _matchWidthOrHeight; set => _matchWidthOrHeight = value; }
    }
}
