/*
 * Slides the element rightward into its captured position from one rect width to its left, easing
 * x along EaseOutBack; for example, x 0 and width 300 start at -300.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.UI.Animations {
    public class SlideLeftAnimation : SlideAnimation {
        public SlideLeftAnimation(RectTransform rectTransform) : base(rectTransform) { }

        public override void Animate(float normalizedTime) {
            normalizedTime = Mathf.Clamp(normalizedTime, 0, 1);
            RectTransform.anchoredPosition = new Vector2(
                EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutBack).Invoke(
                    InitialPosition.x - Size.x, InitialPosition.x, normalizedTime), InitialPosition.y);
        }
    }
}
