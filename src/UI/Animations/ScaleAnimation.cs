/*
 * Grows a Transform from zero up to the local scale it had at construction by multiplying that
 * scale by an EaseOutBack factor. It works on a plain Transform, so the base RectTransform stays
 * unset.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.UI.Animations {
    public class ScaleAnimation : Animation {
        private Vector3 _initialScale;
        private Transform _transform;

        public ScaleAnimation(Transform transform) {
            _transform = transform;
            _initialScale = _transform.localScale;
        }

        public override void Animate(float normalizedTime) {
            normalizedTime = Mathf.Clamp(normalizedTime, 0, 1);
            _transform.localScale = _initialScale * EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutBack)
                                                   .Invoke(0f, 1f, normalizedTime);
        }
    }
}
