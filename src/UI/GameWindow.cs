/*
 * Window element with parameterless Show and Hide for UI events that animate the window and also
 * drive an optional background BlackRect. Immediate shows and hides leave the BlackRect alone, and
 * the window's callback goes only to the window, not to the BlackRect.
 */
using System;
using TMPro;
using UnityEngine;

namespace FarmFrenzy.UI {
    public class GameWindow : GameUiElement {
        [SerializeField] private BlackRect _blackRect;

        public BlackRect BlackRect {
            get => _blackRect;
            set => _blackRect = value;
        }

        public virtual void Show() {
            Show(false, null);
        }

        public virtual void Hide() {
            Hide(false, null);
        }

        public override void Show(bool immediate, Action callback = null) {
            base.Show(immediate, callback);
            if (!immediate && _blackRect != null) {
                _blackRect.Show(false, null);
            }
        }

        public override void Hide(bool immediate, Action callback = null) {
            base.Hide(immediate, callback);
            if (!immediate && _blackRect != null) {
                _blackRect.Hide(false, null);
            }
        }
    }
}
