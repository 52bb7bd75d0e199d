// Stand-in for TextMeshPro (namespace TMPro): text components and the input field, keeping their text (Unity cannot be had here).
// Setting TMP_InputField.text fires onValueChanged, as in TextMeshPro.
using System;
using System.Globalization;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        private static readonly Regex _format = new Regex(@"\{(\d+)(?::(\d+))?\}");

        [SerializeField] private string _text = "";
        [SerializeField] private float _fontSize = 36f;

        public virtual string text
        {
            get => _text;
            set => _text = value ?? "";
        }

        public float fontSize { get => _fontSize; set => _fontSize = value; }

        public void SetText(string sourceText) => text = sourceText;

        // TextMeshPro's SetText format: {n} is the n-th argument, {n:d} the same with d decimals.
        public void SetText(string sourceText, float arg0) => SetText(sourceText, new[] { arg0 });
        public void SetText(string sourceText, float arg0, float arg1) => SetText(sourceText, new[] { arg0, arg1 });
        public void SetText(string sourceText, float arg0, float arg1, float arg2) => SetText(sourceText, new[] { arg0, arg1, arg2 });

        private void SetText(string sourceText, float[] args) =>
            text = _format.Replace(sourceText, m =>
            {
                float v = args[int.Parse(m.Groups[1].Value)];
                int decimals = m.Groups[2].Success ? int.Parse(m.Groups[2].Value) : 0;
                return v.ToString("F" + decimals, CultureInfo.InvariantCulture);
            });

        public override string ToString() => _text;
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }

    public class TMP_InputField : Selectable
    {
        [Serializable]
        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SubmitEvent : UnityEvent<string>
        {
        }

        [Serializable]
        public class SelectionEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = "";
        [SerializeField] private int _characterLimit;
        [SerializeField] private TMP_Text _textComponent;
        [SerializeField] private Graphic _placeholder;
        [SerializeField] private OnChangeEvent _onValueChanged = new OnChangeEvent();
        [SerializeField] private SubmitEvent _onEndEdit = new SubmitEvent();
        [SerializeField] private SubmitEvent _onSubmit = new SubmitEvent();
        [SerializeField] private SelectionEvent _onSelect = new SelectionEvent();
        [SerializeField] private SelectionEvent _onDeselect = new SelectionEvent();

        public OnChangeEvent onValueChanged { get => _onValueChanged; set => _onValueChanged = value; }
        public SubmitEvent onEndEdit { get => _onEndEdit; set => _onEndEdit = value; }
        public SubmitEvent onSubmit { get => _onSubmit; set => _onSubmit = value; }
        public SelectionEvent onSelect { get => _onSelect; set => _onSelect = value; }
        public SelectionEvent onDeselect { get => _onDeselect; set => _onDeselect = value; }
        public TMP_Text textComponent { get => _textComponent; set => _textComponent = value; }
        public Graphic placeholder { get => _placeholder; set => _placeholder = value; }
        public bool isFocused { get; private set; }
        public bool readOnly { get; set; }

        public int characterLimit
        {
            get => _characterLimit;
            set
            {
                _characterLimit = Math.Max(0, value);
                Set(_text, true);
            }
        }

        public string text
        {
            get => _text;
            set => Set(value, true);
        }

        public void SetTextWithoutNotify(string input) => Set(input, false);

        private void Set(string input, bool notify)
        {
            input ??= "";
            if (_characterLimit > 0 && input.Length > _characterLimit) input = input.Substring(0, _characterLimit);
            if (_text == input) return;
            _text = input;
            if (_textComponent != null) _textComponent.text = input;
            if (_placeholder != null) _placeholder.enabled = input.Length == 0;
            if (notify) _onValueChanged.Invoke(input);
        }

        public void ActivateInputField()
        {
            isFocused = true;
            _onSelect.Invoke(_text);
        }

        public void DeactivateInputField()
        {
            if (!isFocused) return;
            isFocused = false;
            _onEndEdit.Invoke(_text);
            _onDeselect.Invoke(_text);
        }
    }
}
