/*
 * Resizes a RectTransform from zero to the rect size captured at construction, easing width and
 * height separately along EaseOutBack.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.UI.Animations {
    public class SizeAnimation : Animation {
        private readonly Vector2 _initialSize;

        public SizeAnimation(RectTransform rectTransform) : base(rectTransform) {
            _initialSize = rectTransform.rect.size;
        }

        public override void Animate(float normalizedTime) {
            // With time clamped, 0 collapses the rect to 0x0 and 1 restores the captured size, for
            // example 200x100; both axes are sized against the current anchors.
            normalizedTime = Mathf.Clamp(normalizedTime, 0, 1);
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutBack).Invoke(0f, _initialSize.x,
                    normalizedTime));
            RectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutBack).Invoke(0f, _initialSize.y,
                    normalizedTime));
        }
    }
}
