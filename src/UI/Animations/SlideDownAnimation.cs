/*
 * Slides the element up into its captured position from one rect height below, easing y along
 * EaseOutBack with x fixed; for example, y 50 and height 100 start at -50.
 */
using FarmFrenzy.Common;
using UnityEngine;

namespace FarmFrenzy.UI.Animations {
    public class SlideDownAnimation : SlideAnimation {
        public SlideDownAnimation(RectTransform rectTransform) : base(rectTransform) { }

        public override void Animate(float normalizedTime) {
            normalizedTime = Mathf.Clamp(normalizedTime, 0, 1);
            RectTransform.anchoredPosition = new Vector2(InitialPosition.x,
                EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutBack).Invoke(
                    InitialPosition.y - Size.y, InitialPosition.y, normalizedTime));
        }
    }
}
