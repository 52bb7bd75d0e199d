/*
 * Base class for UI animations that set a visual state from a normalized time; the parameterless
 * constructor leaves RectTransform unset.
 */
using UnityEngine;

namespace FarmFrenzy.UI.Animations {
    public abstract class Animation {
        protected RectTransform RectTransform;

        public abstract void Animate(float normalizedTime);

        public Animation(RectTransform rectTransform) {
            RectTransform = rectTransform;
        }

        protected Animation() {
        }
    }
}
