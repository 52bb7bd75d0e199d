/*
 * Binds the settings controls to the active profile's application settings. OnEnable copies the
 * stored values into the sliders and toggles. Each change handler writes one value back, calls
 * SetProfileSettings with only the flag for that setting raised, and saves the profile. The
 * fullscreen and tutorial toggles hold the inverse of the Windowed and IgnoreTutorial values.
 */
using System;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.UI;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.Main
{
    public class SettingsWindow : GameWindow
    {
        [Inject] private ProfileProvider _profileProvider;

        public event Action<bool> TutorialSettingChanged;
        
        [SerializeField] private Slider _musicSlider;
        [SerializeField] private Slider _soundsSlider;
        [SerializeField] private Toggle _fullscreenToggle;
        [SerializeField] private Toggle _cursorToggle;
        [SerializeField] private Toggle _tutorialToggle;
        [SerializeField] private AudioSource _sliderAudioSource;
        
        private void OnEnable()
        {
            _musicSlider.value = _profileProvider.ActiveProfile.ProfileApplicationSettings.MusicVolume;
            _soundsSlider.value = _profileProvider.ActiveProfile.ProfileApplicationSettings.SoundVolume;
            _cursorToggle.isOn = _profileProvider.ActiveProfile.ProfileApplicationSettings.SystemCursor;
            // A toggle that is on means not windowed, and on the next line it means the tutorial
            // is not ignored.
            _fullscreenToggle.isOn = !_profileProvider.ActiveProfile.ProfileApplicationSettings.Windowed;
            _tutorialToggle.isOn = !_profileProvider.ActiveProfile.ProfileApplicationSettings.IgnoreTutorial;
        }
        
        public void OnMusicSliderChanged()
        {
            _profileProvider.ActiveProfile.ProfileApplicationSettings.MusicVolume = _musicSlider.value;
            // In these handlers the flag order is fullscreen, cursor, music, sound, so each call
            // raises only the position for the setting that changed.
            _profileProvider.SetProfileSettings(false, false, true, false);
            _profileProvider.SaveActiveProfile();
        }

        public void OnSoundsSliderChanged()
        {
            _profileProvider.ActiveProfile.ProfileApplicationSettings.SoundVolume = _soundsSlider.value;
            _profileProvider.SetProfileSettings(false, false, false, true);
            _profileProvider.SaveActiveProfile();

            // The preview sound restarts only once the last one has finished, so dragging the
            // slider does not restart it on every change.
            if (!_sliderAudioSource.isPlaying)
            {
                _sliderAudioSource.Play();
            }
        }
        
        public void OnCursorChanged()
        {
            _profileProvider.ActiveProfile.ProfileApplicationSettings.SystemCursor = _cursorToggle.isOn;
            _profileProvider.SetProfileSettings(false, true, false, false);
            _profileProvider.SaveActiveProfile();
        }
        
        /// <summary>
        /// No SetProfileSettings call here; the event carries the new IgnoreTutorial value, which
        /// is true when the toggle is turned off.
        /// </summary>
        public void OnTutorialChanged()
        {
            _profileProvider.ActiveProfile.ProfileApplicationSettings.IgnoreTutorial = !_tutorialToggle.isOn;
            _profileProvider.SaveActiveProfile();
            TutorialSettingChanged?.Invoke(!_tutorialToggle.isOn);
        }
        
        public void OnFullscreenChanged()
        {
            _profileProvider.ActiveProfile.ProfileApplicationSettings.Windowed = !_fullscreenToggle.isOn;
            _profileProvider.SetProfileSettings(true, false, false, false);
            _profileProvider.SaveActiveProfile();

            // After the window mode changes, a CameraRatio in the scene, if there is one,
            // recomputes its ratio.
            var cameraRatio = FindObjectOfType<CameraRatio>();

            if (cameraRatio != null)
            {
                cameraRatio.UpdateRatio();
            }
        }
    }
}
