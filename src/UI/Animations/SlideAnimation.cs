/*
 * Holds what slides share: the anchored position captured at construction, which is the resting
 * place, and the rect size, which is the slide distance; ResetSize re-reads only the size.
 */
using UnityEngine;

namespace FarmFrenzy.UI.Animations {
    public abstract class SlideAnimation : Animation {
        protected Vector2 InitialPosition;
        protected Vector2 Size;

        public SlideAnimation(RectTransform rectTransform) : base(rectTransform) {
            Size = rectTransform.rect.size;
            InitialPosition = rectTransform.anchoredPosition;
        }

        public void ResetSize() {
            Size = RectTransform.rect.size;
        }
    }
}
