/*
 * Shows tutorial steps as a speech cloud with an optional arrow, pausing time and limiting input
 * to the step's target. Show starts a step, or queues it while another step is active. DelayedShow
 * waits for the step's delay and for any blocking game window, places the arrow, pauses time, and
 * after the cloud appears unlocks only the target. Hide ends the step when its button is clicked,
 * its entity is gone or released, or the close button is used. It then shows the next queued step
 * or restores all buttons.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.UI;
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.LevelUI;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialWindow : MonoBehaviour
    {
        private static TutorialWindow _instance;

        [Inject] private LocalizationProvider _localizationProvider;
        [Inject] private ProfileProvider _profileProvider;

        [SerializeField]
        private GameObject _arrowPrefab;

        [SerializeField]
        private Image _closeButtonImage;

        [SerializeField]
        private GameUiElement _cloud;
        
        private GameUiElement _arrow;

        [SerializeField]
        private Image _arrowImage;

        [SerializeField]
        private TextMeshProUGUI _label;

        /// <summary>
        /// Found in Start; it is null in scenes without a level UI, and Update then skips the arrow
        /// hiding.
        /// </summary>
        private LevelUiController _levelUiController;

        public static TutorialWindow Instance
        {
            get { return _instance; }
        }

        public GameObject ArrowPrefab
        {
            get { return _arrowPrefab; }
        }

        public TutorialDescription CurrentTutorial
        {
            get { return _currentTutorial; }
        }

        /// <summary>
        /// Images captured by the last DisableButtons call; EnableButtons unlocks only these.
        /// </summary>
        private Image[] _buttonImages;

        private void Start()
        {
            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Subscribes to the first SettingsWindow found, including inactive ones; indexing [0]
            // throws if none exists.
            Resources.FindObjectsOfTypeAll<SettingsWindow>()[0].TutorialSettingChanged +=
                SettingsWindowOnTutorialSettingChanged;
            _levelUiController = FindObjectOfType<LevelUiController>();
        }

        private void SettingsWindowOnTutorialSettingChanged(bool ignoreTutorial)
        {
            // Only switching tutorials off matters; the current step is then closed unless it is a
            // dialog step.
            if (!ignoreTutorial)
            {
                return;
            }

            if (_currentTutorial == null)
            {
                return;
            }

            StartCoroutine(HideFromSettings());
        }

        private IEnumerator HideFromSettings()
        {
            var wait = new WaitForEndOfFrame();
            // Waits while time is paused (timeScale below float.Epsilon), so the step is hidden
            // only after time runs again.
            while (Time.timeScale < float.Epsilon)
            {
                yield return wait;
            }

            // Steps whose text key contains "dialog" are not skipped by this setting.
            if (!_currentTutorial.Text.Contains("dialog"))
            {
                Hide();
            }
        }

        private void Awake()
        {
            _arrow = Instantiate(ArrowPrefab).GetComponent<GameUiElement>();
            // Stays empty until the first DisableButtons call, so an earlier EnableButtons call
            // only affects the close image.
            _buttonImages = new Image[0];
            _camera = Camera.main;
            _instance = this;
            _nextSteps = new Queue<TutorialDescription>();
            _cloud.Hide(true);
            _arrow.Hide(true);
            _closeButtonImage.GetComponent<GameUiElement>().Hide(true);
        }

        /// <summary>
        /// True from Show until the arrow's hide animation finishes; while it is true, new steps
        /// are queued.
        /// </summary>
        private bool _active;

        private Queue<TutorialDescription> _nextSteps;

        private TutorialDescription _currentTutorial;

        public void Show(TutorialDescription tutorialDescription)
        {
            if (!_active)
            {
                _active = true;
                _currentTutorial = tutorialDescription;
                DisableButtons(true);
                // The entity is handed to the coroutine and cleared on the description, so
                // Update's removal checks ignore it until the cloud has appeared.
                StartCoroutine(DelayedShow(_currentTutorial.TutorialEntity));
                _currentTutorial.TutorialEntity = Entity.Null;
            }
            else
            {
                // Queued steps run in arrival order after the current step hides.
                _nextSteps.Enqueue(tutorialDescription);
            }
        }

        private IEnumerator DelayedShow(Entity entity)
        {
            float tutorialTimeOutTime = _currentTutorial.Delay;

            // Если в настройках включён пропуск туториалов,
            // устанавливаем задержку в ноль.  (Исключение: диалоговые туториалы)
            if (_profileProvider.ActiveProfile.ProfileApplicationSettings.IgnoreTutorial
                && !_currentTutorial.Text.Contains("dialog"))
            {
                tutorialTimeOutTime = 0;
            }
            
            yield return new WaitForSeconds(tutorialTimeOutTime);
            // Collects every ancestor of the target button so the loop below can tell whether the
            // button sits inside the open game window.
            var buttonParents = new List<Transform>();
            if (_currentTutorial.TutorialButtonImage != null)
            {
                for (var parent = _currentTutorial.TutorialButtonImage.transform.parent;
                    parent != null;
                    parent = parent.parent)
                {
                    buttonParents.Add(parent);
                }
            }

            var buttonsEnabled = false;
            // Waits with buttons unlocked while an active GameWindow does not contain the target.
            // The wait stops at once for MetaIgnoreWindow or IgnoreButton steps, for steps with
            // neither a button nor an entity, or when no GameWindow is active.
            while (true)
            {
                if (_currentTutorial.MetaIgnoreWindow)
                {
                    break;
                }

                var gameWindow = FindObjectOfType<GameWindow>(false);
                if (_currentTutorial.TutorialButtonImage == null && entity == Entity.Null
                    || _currentTutorial.IgnoreButton
                    || gameWindow == null
                    || buttonParents.Count > 0 &&
                    buttonParents.Contains(gameWindow.transform))
                {
                    break;
                }

                if (!buttonsEnabled)
                {
                    // Buttons are unlocked once so the blocking window can be used, and locked
                    // again after the loop.
                    EnableButtons();
                    buttonsEnabled = true;
                }

                yield return new WaitForEndOfFrame();
            }

            if (buttonsEnabled)
            {
                DisableButtons(true);
            }

            _label.text = _localizationProvider.GetString(_currentTutorial.Text);
            if (_currentTutorial.ArrowType != ArrowType.None)
            {
                // Places the arrow 2 world units along the camera ray through the target's screen
                // point. For a button, Offset is applied in the button's local space; for an
                // entity, Offset is added in screen space.
                _arrow.transform.position = _currentTutorial.TutorialButtonImage != null
                    ? _camera.ScreenPointToRay(_camera.WorldToScreenPoint(
                      _currentTutorial.TutorialButtonImage.transform.TransformPoint(_currentTutorial.Offset))).
                      GetPoint(2)
                    : _camera.ScreenPointToRay(
                      _camera.WorldToScreenPoint(_currentTutorial.TutorialEntityPosition) +
                      _currentTutorial.Offset).GetPoint(2);
            }

            if (_currentTutorial.Right)
            {
                _cloud.transform.localScale = new Vector3(-1, 1, 1);
                _label.transform.localScale = new Vector3(-1, 1, 1);
            }
            else
            {
                _cloud.transform.localScale = new Vector3(1, 1, 1);
                _label.transform.localScale = new Vector3(1, 1, 1);
            }

            TimeScaleManager.TutorialPause();
            if (_currentTutorial.ArrowType != ArrowType.None)
            {
                _arrow.Show();
            }

            _cloud.Show(false, () =>
            {
                // Restores the entity now that the cloud is visible, so Update can watch it.
                _currentTutorial.TutorialEntity = entity;
                var button = _currentTutorial.TutorialButtonImage?.GetComponent<Button>();
                var isButtonUnavailable =
                    _currentTutorial.TutorialButtonImage == null || button != null && !button.interactable;
                var isTutorialEntityNull = _currentTutorial.TutorialEntity == Entity.Null;
                var isButtonIgnored = _currentTutorial.IgnoreButton;
                // A close button is needed when there is neither a clickable target button nor an
                // entity, or when the step ignores its button; for example, a non-interactable
                // target with no entity switches the target to the close image.
                var needsCloseButton =
                    isButtonUnavailable && isTutorialEntityNull || isButtonIgnored;
                if (needsCloseButton)
                {
                    // Drops the Hide listener that DisableButtons added, so only the close button
                    // ends the step.
                    button?.onClick.RemoveListener(Hide);
                    _currentTutorial.TutorialButtonImage = _closeButtonImage;
                    _closeButtonImage.GetComponent<GameUiElement>().Show();
                }

                // Locks every button except the current target, which may now be the close image.
                DisableButtons(false);
            });
            // With skipping enabled, a non-dialog step is hidden right after it starts.
            if (_profileProvider.ActiveProfile.ProfileApplicationSettings.IgnoreTutorial
                && !_currentTutorial.Text.Contains("dialog"))
            {
                _cloud.Hide(true);
                _arrow.Hide(true);
                Hide();
            }
        }

        /// <summary>
        /// Set only when Update hides the arrow under the black rect, so Update shows the arrow
        /// again only in that case.
        /// </summary>
        private bool _arrowHidden;

        private Camera _camera;

        private EntityManager _entityManager;

        private void Update()
        {
            // Nothing to track when there is no step, or when it has neither an entity nor a
            // position.
            if (_currentTutorial == null || _currentTutorial.TutorialEntity == Entity.Null &&
                _currentTutorial.TutorialEntityPosition == Vector3.zero)
            {
                return;
            }

            if (_levelUiController != null)
            {
                if (_levelUiController.UIBlackRect2.Shown && _arrow.Shown)
                {
                    _arrow.Hide(true);
                    _arrowHidden = true;
                }
                else if (!_levelUiController.UIBlackRect2.Shown && _arrowHidden)
                {
                    _arrow.Show(true);
                    _arrowHidden = false;
                }
            }
            
            // Ends the step when its entity has been destroyed or has received PointerUpData.
            if (_currentTutorial.TutorialEntity != Entity.Null &&
                !_entityManager.Exists(_currentTutorial.TutorialEntity) ||
                _entityManager.HasComponent<PointerUpData>(_currentTutorial.TutorialEntity))
            {
                Hide();
            }
        }

        private void DisableButtons(bool allButtons)
        {
            // Re-scans all buttons, including inactive ones, on each call, so buttons created
            // since the last step are included.
            _buttonImages = FindObjectsOfType<Button>(true).Select(b => b.GetComponent<Image>()).ToArray();
            var tutorialTargetedImage = _currentTutorial?.TutorialButtonImage;
            foreach (var image in _buttonImages)
            {
                if (image == null || image.gameObject == null)
                {
                    continue;
                }

                // With allButtons set, every button is locked; otherwise only the target stays
                // clickable. Buttons tagged IgnoreTutorial are never locked.
                if (image != tutorialTargetedImage || allButtons)
                {
                    if (!image.gameObject.CompareTag("IgnoreTutorial"))
                    {
                        image.raycastTarget = false;
                    }
                }
                else
                {
                    image.raycastTarget = true;
                }
            }

            if (_currentTutorial?.TutorialButtonImage != null)
            {
                // Clicking the target ends the step; Hide removes this listener.
                _currentTutorial.TutorialButtonImage.GetComponent<Button>()?.onClick.AddListener(Hide);
            }
        }

        private void EnableButtons()
        {
            foreach (var image in _buttonImages)
            {
                if (image == null || image.gameObject == null)
                {
                    continue;
                }

                image.raycastTarget = true;
            }

            _closeButtonImage.raycastTarget = false;
        }

        private void Hide()
        {
            if (_currentTutorial == null)
            {
                return;
            }

            if (_currentTutorial.TutorialButtonImage != null)
            {
                _currentTutorial.TutorialButtonImage.raycastTarget = false;
                _currentTutorial.TutorialButtonImage.GetComponent<Button>()?.onClick.RemoveListener(Hide);
            }

            _currentTutorial.TutorialEntity = Entity.Null;
            TimeScaleManager.TutorialUnpause();
            _closeButtonImage.GetComponent<GameUiElement>().Hide();
            // The cloud stays visible when the next queued step has the same text, so it is not
            // hidden and shown again.
            if (_nextSteps.Count == 0 || _nextSteps.Peek() == null ||
                _currentTutorial != null && _nextSteps.Peek().Text != _currentTutorial.Text)
            {
                _cloud.Hide();
            }

            // State is reset only after the arrow finishes hiding; this callback then starts the
            // next step, or restores all buttons when the queue is empty.
            _arrow.Hide(false, () =>
            {
                _active = false;

                _currentTutorial = null;
                if (_nextSteps.Count > 0)
                {
                    Show(_nextSteps.Dequeue());
                }
                else
                {
                    EnableButtons();
                    TimeScaleManager.TutorialUnpause();
                }
            });
        }

        private void OnDestroy()
        {
            _instance = null;
        }
    }
}
