/*
 * Fades an Image's alpha from zero up to the alpha it had at construction along an EaseOutBack
 * curve, keeping its RGB.
 */
using FarmFrenzy.Common;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.UI.Animations {
    public class ColorAnimation : Animation {
        private readonly Image _image;
        private readonly Color _initialColor;

        public ColorAnimation(RectTransform rectTransform) : base(rectTransform) {
            _image = rectTransform.GetComponent<Image>();
            _initialColor = _image.color;
        }

        public override void Animate(float normalizedTime) {
            // Time is clamped to 0..1, so values outside the window still give the start alpha of
            // zero or the captured alpha.
            normalizedTime = Mathf.Clamp(normalizedTime, 0, 1);
            _image.color = new Color(_initialColor.r, _initialColor.g, _initialColor.b,
                EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutBack).Invoke(0f, _initialColor.a,
                    normalizedTime));
        }
    }
}
