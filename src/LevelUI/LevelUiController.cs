/*
 * Drives the level screen's windows and panels. Injection hides every element, then opens the
 * briefing at once or, when the scene came through the preloader, once loading completes. After
 * that, public methods wired to buttons swap between the pause menu and its sub-windows, while
 * ShowWindow serves requests routed from the entity world. Reloading or leaving destroys all
 * entities in the default world before the next scene loads, and completion stops the level and
 * shows the win window after a short delay.
 */
using System;
using System.Collections;
using System.IO;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.LevelUI.Briefing;
using FarmFrenzy.Scenes;
using FarmFrenzy.UI;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.LevelUI
{
    public class LevelUiController : MonoBehaviour
    {
        [Inject] private ProfileProvider _profileProvider;
        [SerializeField] private GameUiElement _blackRect;
        [SerializeField] private GameUiElement _blackRect2;
        [SerializeField] private BriefingWindow _briefingWindow;
        [SerializeField] private GameUiElement _topPanel;
        [SerializeField] private GameUiElement _bottomPanel;
        [SerializeField] private GameUiElement _levelObjectsUi;
        [SerializeField] private GameWindow _settingsWindow;
        [SerializeField] private GameWindow _wikiWindow;
        [SerializeField] private ConfirmationWindow _confirmationWindow;
        [SerializeField] private GameWindow _carWindow;
        [SerializeField] private GameWindow _planeWindow;
        [SerializeField] private GameWindow _pauseWindow;
        [SerializeField] private GameWindow _winWindow;
        [SerializeField] private GameWindow _guideWindow;
        [Inject] private Level.LevelState _levelState;
        private Preloader _preloader;
        /// <summary>
        /// Set at injection when a marker file exists in streaming assets; it enables number-key
        /// shortcuts in Update.
        /// </summary>
        private bool _cheatsEnabled;
        public GameUiElement UIBlackRect => _blackRect;
        public GameUiElement UIBlackRect2 => _blackRect2;

        [Inject]
        public void Construct(Preloader preloader)
        {
            _preloader = preloader;
            // Everything starts hidden so only the briefing appears first; other elements are
            // shown later by ShowUi, the pause flow or completion.
            _guideWindow.Hide(true);
            _topPanel.Hide(true);
            _bottomPanel.Hide(true);
            _levelObjectsUi.Hide(true);
            _settingsWindow.Hide(true);
            _confirmationWindow.Hide(true);
            _blackRect.Hide(true);
            _blackRect2.Hide(true);
            _briefingWindow.Hide(true);
            _pauseWindow.Hide(true);
            _carWindow.Hide(true);
            _planeWindow.Hide(true);
            _winWindow.Hide(true);
            _wikiWindow.Hide(true);
            
            // The preloader runs Show when its loading finishes, while a scene opened directly
            // shows the briefing immediately.
            if (_preloader.SceneLoadedFromPreloader)
            {
                _preloader.OnCompleteActions += Show;
            }
            else
            {
                Show();
            }

            var androidCheatFilePath = Path.Combine(Application.streamingAssetsPath, "GoneWithTheWind");

            if (File.Exists(androidCheatFilePath))
                _cheatsEnabled = true;
        }

        private void Show()
        {
            _briefingWindow.Show();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // Losing focus pauses only a running level with no other window open, so the pause
            // menu never stacks over another window.
            if (_levelState.Started == false)
                return;

            if (_carWindow.Shown || _planeWindow.Shown || _briefingWindow.Shown ||  _winWindow.Shown || _wikiWindow.Shown || _settingsWindow.Shown || _confirmationWindow.Shown || _guideWindow.Shown)
            {
                return;
            }

            if (hasFocus == false)
            {
                _pauseWindow.Show();
            }
        }

        /// <summary>
        /// The top, bottom and level object panels stay hidden from injection until this is called.
        /// </summary>
        public void ShowUi()
        {
            _topPanel.Show();
            _bottomPanel.Show();
            _levelObjectsUi.Show();
        }

        /// <summary>
        /// Each Open and Close pair hides one window and shows the other in the hide callback, so
        /// the two are never visible together and closing a sub-window returns to the pause menu.
        /// </summary>
        public void OpenSettings()
        {
            _pauseWindow.Hide(false, () =>
            {
                _settingsWindow.Show();
            });
        }

        public void CloseSettings()
        {
            _settingsWindow.Hide(false, () =>
            {
                _pauseWindow.Show();
            });
        }

        public void OpenGuide()
        {
            _pauseWindow.Hide(false, () =>
            {
                _guideWindow.Show();
            });
        }

        public void CloseGuide()
        {
            _guideWindow.Hide(false, () =>
            {
                _pauseWindow.Show();
            });
        }

        public void OpenWiki()
        {
            _pauseWindow.Hide(false, () =>
            {
                _wikiWindow.Show();
            });
        }

        public void CloseWiki()
        {
            _wikiWindow.Hide(false, () =>
            {
                _pauseWindow.Show();
            });
        }

        public void Restart()
        {
            _pauseWindow.Hide(false, () =>
            {
                // Confirming reloads the level; cancelling returns to the pause menu.
                _confirmationWindow.ShowConfirmation("ui_restart_level", ReloadLevel, () =>
                {
                    _pauseWindow.Show();
                });
            });
        }

        public void ExitToTheMap()
        {
            _pauseWindow.Hide(false, () =>
            {
                _confirmationWindow.ShowConfirmation("ui_exit_level", LoadMap, () =>
                {
                    _pauseWindow.Show(); 
                });
            });
        }

        public void ReloadLevel()
        {
            var entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // The default world is not tied to the scene, so every entity is destroyed first and
            // the reloaded level starts without the old ones.
            entityManager.DestroyEntity(World.DefaultGameObjectInjectionWorld.EntityManager.UniversalQuery);
            _preloader.LoadLevelScene();
        }

        public void LoadMap()
        {
            _preloader.LoadMetaScene();
        }

        private void Update()
        {
            // Escape opens the pause menu only for a started level, and only while
            // BlackRect.IgnoreRenderer is false.
            if (_levelState.Started && Input.GetKeyUp(KeyCode.Escape) && BlackRect.IgnoreRenderer == false)
            {
                _pauseWindow.Show();
            }

            if (_cheatsEnabled == false)
                return;
            
            // Shortcut keys: 1 completes the level and 2 adds 1000 money.
            if (Input.GetKeyUp(KeyCode.Alpha1))
            {
                StartCoroutine(DelayedComplete());
            }
            else if (Input.GetKeyUp(KeyCode.Alpha2))
            {
                _levelState.AddMoney(1000);
            }
        }

        public void CompleteNext()
        {
            _profileProvider.ActiveProfile.ProfileLevels.SelectedLevel++;
            var entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            entityManager.DestroyEntity(World.DefaultGameObjectInjectionWorld.EntityManager.UniversalQuery);
            var profile = _profileProvider.ActiveProfile;
            // The saved selection is the last available level index, read after the increment and
            // after all entities are destroyed.
            profile.ProfileLevels.SelectedLevel = profile.ProfileLevels.GetLastAvailableLevelIndex();
            _profileProvider.SaveActiveProfile();
            LoadMap();
        }

        public void CompleteRestart()
        {
            var entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            entityManager.DestroyEntity(World.DefaultGameObjectInjectionWorld.EntityManager.UniversalQuery);
            _preloader.LoadLevelScene();
        }

        public void ShowWindow(LevelWindow.LevelWindowType windowType)
        {
            // Requests that arrive before the level starts are dropped.
            if (_levelState.Started == false)
                return;

            switch (windowType)
            {
                case LevelWindow.LevelWindowType.CarDelivery:
                    _carWindow.Show();
                    break;
                case LevelWindow.LevelWindowType.PlaneDelivery:
                    _planeWindow.Show();
                    break;
                case LevelWindow.LevelWindowType.Menu:
                    _pauseWindow.Show();
                    break;
                case LevelWindow.LevelWindowType.Complete:
                    // Completion runs through the same delayed routine as the 1 key.
                    StartCoroutine(DelayedComplete());
                    break;
                default:
                    // Any window type not listed above throws.
                    throw new ArgumentOutOfRangeException(nameof(windowType), windowType, null);
            }
        }

        IEnumerator DelayedComplete()
        {
            _levelState.StopLevel();
            // WaitForSeconds uses scaled time, so the 0.75 s delay stretches if the time scale is
            // lowered.
            yield return new WaitForSeconds(0.75f);
            
            // The panels are hidden only after the delay, and then the win window replaces them.
            _topPanel.Hide();
            _bottomPanel.Hide();
            _levelObjectsUi.Hide();
            _winWindow.Show();
        }
    }
}
