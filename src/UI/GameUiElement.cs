/*
 * Shows and hides a UI element by playing one lazily built Animation forward or backward over
 * _animationTime seconds of unscaled time, so it runs even while Time.timeScale is zero.
 * _currentAnimationTime is the shared progress: Show counts it up and Hide counts it down, so
 * reversing midway continues from the current point. Each call stops any running coroutine first,
 * and the stored callback runs when the motion ends.
 */
using System;
using System.Collections;
using FarmFrenzy.UI.Animations;
using UnityEngine;
using Animation = FarmFrenzy.UI.Animations.Animation;

namespace FarmFrenzy.UI {
    public class GameUiElement : MonoBehaviour {
        [SerializeField] private float _animationTime;

        [SerializeField] private GameUiElementAnimation _animationType;

        private Animation _animation;
        private float _currentAnimationTime;
        private Action _callback;

        private bool _shown;
        
        private Coroutine _showCoroutine;
        private Coroutine _hideCoroutine;

        public bool Shown => _shown;

        /// <summary>
        /// Built on first use from _animationType and then reused, so the element's position, size,
        /// scale or color at that moment becomes the shown state; an unlisted type throws.
        /// </summary>
        private Animation GetAnimation() {
            if (_animation != null) return _animation;
            switch (_animationType) {
                case GameUiElementAnimation.SlideUp:
                    _animation = new SlideUpAnimation((RectTransform) transform);
                    break;
                case GameUiElementAnimation.SlideDown:
                    _animation = new SlideDownAnimation((RectTransform) transform);
                    break;
                case GameUiElementAnimation.SlideLeft:
                    _animation = new SlideLeftAnimation((RectTransform) transform);
                    break;
                case GameUiElementAnimation.SlideRight:
                    _animation = new SlideRightAnimation((RectTransform) transform);
                    break;
                case GameUiElementAnimation.Scale:
                    _animation = new ScaleAnimation(transform);
                    break;
                case GameUiElementAnimation.Color:
                    _animation = new ColorAnimation((RectTransform) transform);
                    break;
                case GameUiElementAnimation.Size:
                    _animation = new SizeAnimation((RectTransform) transform);
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            return _animation;
        }

        /// <summary>
        /// Only slide animations keep a size that can be re-read; for the others this does nothing.
        /// </summary>
        public void ResetAnimation() {
            (_animation as SlideAnimation)?.ResetSize();
        }

        public virtual void Show(bool immediate = false, Action callback = null) {
            ClearCoroutines();
            // An immediate show jumps progress to the end, so the first coroutine frame applies
            // the final state; otherwise progress resumes where it is, for example 0.2 s into a
            // 0.5 s animation.
            _currentAnimationTime = immediate ? _animationTime : _currentAnimationTime;
            gameObject.SetActive(true);
            _callback = callback;
            _showCoroutine = StartCoroutine(ShowCoroutine());
        }

        public virtual void Hide(bool immediate = false, Action callback = null) {
            ClearCoroutines();
            // An inactive element is already hidden, so the callback runs at once and progress
            // resets.
            if (!gameObject.activeSelf) {
                callback?.Invoke();
                _currentAnimationTime = 0f;
                return;
            }

            _callback = callback;
            if (immediate) {
                DoHide();
                _currentAnimationTime = 0f;
            }
            else {
                _hideCoroutine = StartCoroutine(HideCoroutine());
            }
        }

        private void ClearCoroutines() {
            if (_hideCoroutine != null) {
                StopCoroutine(_hideCoroutine);
            }

            if (_showCoroutine != null) {
                StopCoroutine(_showCoroutine);
            }
        }
        
        private IEnumerator ShowCoroutine() {
            var waitForFrame = new WaitForEndOfFrame();
            do {
                // The do-while applies at least one frame before checking, so even an immediate
                // show finishes only at the end of a frame.
                GetAnimation().Animate(_currentAnimationTime / _animationTime);
                _currentAnimationTime += Time.unscaledDeltaTime;
                yield return waitForFrame;
            } while (_currentAnimationTime <= _animationTime);

            // The last step usually passes the full time, so progress is pinned there and the end
            // state is applied at exactly 1; Shown turns true only at this point.
            _currentAnimationTime = _animationTime;
            GetAnimation().Animate(1f);
            _callback?.Invoke();
            _shown = true;
            _showCoroutine = null;
        }

        private IEnumerator HideCoroutine() {
            var waitForFrame = new WaitForEndOfFrame();
            do {
                GetAnimation().Animate(_currentAnimationTime / _animationTime);
                _currentAnimationTime -= Time.unscaledDeltaTime;
                yield return waitForFrame;
            } while (_currentAnimationTime >= 0f);

            DoHide();
        }

        private void DoHide() {
            // Progress reset and the zero state come before deactivation, so a later Show starts
            // from the hidden pose; the callback runs after Shown is already false.
            _currentAnimationTime = 0f;
            GetAnimation().Animate(0f);
            gameObject.SetActive(false);
            _shown = false;

            _callback?.Invoke();
            _hideCoroutine = null;
        }
    }
}
