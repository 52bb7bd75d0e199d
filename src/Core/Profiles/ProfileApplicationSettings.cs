/*
 * Per-profile display and audio preferences with plain setters. ProfileProvider.SetProfileSettings
 * applies them: the two volumes go to the audio service, SystemCursor chooses between the system
 * cursor and StartProfile's texture, and Windowed switches between a sized window and exclusive
 * full screen.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileApplicationSettings
    {
        [SerializeField] private float _soundVolume;
        [SerializeField] private float _musicVolume;
        [SerializeField] private bool _windowed;
        [SerializeField] private bool _systemCursor;
        [SerializeField] private bool _ignoreTutorial;

        /// <summary>
        /// Setting a value alone changes nothing on screen or in audio until SetProfileSettings
        /// runs.
        /// </summary>
        public float SoundVolume
        {
            get => _soundVolume;
            set => _soundVolume = value;
        }

        public float MusicVolume
        {
            get => _musicVolume;
            set => _musicVolume = value;
        }

        public bool Windowed
        {
            get => _windowed;
            set => _windowed = value;
        }

        public bool SystemCursor
        {
            get => _systemCursor;
            set => _systemCursor = value;
        }

        public bool IgnoreTutorial
        {
            get => _ignoreTutorial;
            set => _ignoreTutorial = value;
        }
    }
}
