/*
 * Runs scene transitions behind a loading overlay. Each public Load method sets the
 * loaded-from-preloader flag, starts the transition and switches music. LoadScene fades audio out
 * and shows the background. Once the background is shown, it destroys every entity in the default
 * world and loads the scene synchronously. A simulated progress bar then fills, after which the
 * overlay hides, audio fades back in and the pending completion callbacks run once.
 */
using System;
using System.Collections;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.UI;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Scenes
{
    public class Preloader : MonoBehaviour
    {
        [Inject] private AudioService _audioService;
        [Inject] private GameMusic _gameMusic;
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private LevelsList _levelsList;
        [Inject] private GameScenes _gameScenes;

        [SerializeField]
        private GameUiElement _background;

        [SerializeField]
        private GameUiElement _logo;

        [SerializeField]
        private GameUiElement _bar;

        [SerializeField]
        private Image _progress;

        /// <summary>
        /// Callbacks that run after the overlay hides following a load; they are cleared after
        /// invoking, so each set fires for only one transition.
        /// </summary>
        private Action _onCompleteActions;

        /// <summary>
        /// Set by every Load method and never reset here, so it stays true after the first
        /// transition.
        /// </summary>
        private bool _sceneLoadedFromPreloader;

        public bool SceneLoadedFromPreloader => _sceneLoadedFromPreloader;

        public Action OnCompleteActions
        {
            get => _onCompleteActions;
            set => _onCompleteActions = value;
        }

        private void Awake()
        {
            _background.Hide(true);
            _logo.Hide(true);
            _bar.Hide(true);
        }

        public void LoadMetaScene()
        {
            _sceneLoadedFromPreloader = true;
            LoadScene(_gameScenes.MetaScene);
            _gameMusic.PlayMainMusic();
        }

        public void LoadAchievementsScene()
        {
            _sceneLoadedFromPreloader = true;
            LoadScene(_gameScenes.AchievementsScene);
            _gameMusic.PlayMainMusic();
        }

        public void LoadCreditsScene()
        {
            _sceneLoadedFromPreloader = true;
            LoadScene(_gameScenes.CreditsScene);
            _gameMusic.PlayMainMusic();
        }
        
        public void LoadLevelScene()
        {
            _sceneLoadedFromPreloader = true;
            
            // The scene is chosen by the selected level's weather, not by the level itself.
            var levelWeather = _levelsList.GetLevel(_profileProvider.ActiveProfile.ProfileLevels.SelectedLevel)
                .LevelWeather;

            LoadScene(_gameScenes.GetLevelScene(levelWeather));
            _gameMusic.PlayGameMusic();
        }

        private void LoadScene(string sceneName)
        {
            _audioService.FadeOut();
            _progress.fillAmount = 0;
            BlackRect.IgnoreRenderer = false;
            _background.Show(false, () =>
            {
                TimeScaleManager.ChangeScene();
                
                var entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
                // Clears the whole default world before loading, so no entities from the old scene
                // carry into the new one.
                entityManager.DestroyEntity(entityManager.UniversalQuery);
                _progress.fillAmount = 0;
                gameObject.SetActive(true);
                SceneManager.LoadScene(sceneName);
                // The coroutine needs an active, enabled component; without one the bar never
                // fills, the overlay is not hidden and the completion callbacks do not run.
                if (isActiveAndEnabled)
                {
                    StartCoroutine(FakeAnimation());
                }
            });
            _logo.Show();
            _bar.Show();
        }

        private IEnumerator FakeAnimation()
        {
            _progress.fillAmount = 0;
            var wait = new WaitForEndOfFrame();
            // fillAmount grows by deltaTime each frame, so the bar fills in about one second; at
            // 60 fps that is roughly 60 frames.
            while (_progress.fillAmount < 1)
            {
                yield return wait;
                _progress.fillAmount += Time.deltaTime;
            }
            
            _background.Hide(false, () =>
            {
                _onCompleteActions?.Invoke();
                _onCompleteActions = null;
            });
            _logo.Hide();
            _bar.Hide();
            StartCoroutine(_audioService.FadeIn());
        }
    }
}
