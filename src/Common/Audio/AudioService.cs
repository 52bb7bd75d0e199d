/*
 * Stores music and sound volumes in the range 0 to 1 and maps them onto decibel parameters of an
 * injected mixer. FadeOut silences both channels without touching the stored volumes. The FadeIn
 * coroutine then raises each channel in 0.01 steps, one step per frame, back to those stored
 * values.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace FarmFrenzy.Common.Audio
{
    public class AudioService
    {
        /// <summary>
        /// SetFloat only takes effect if the mixer exposes parameters under exactly these names.
        /// </summary>
        private const string MusicVolumeParameter = "MusicVolume";
        private const string SoundsVolumeParameter = "SoundsVolume";
        
        [Inject] private AudioMixer _audioMixer;
        [Inject] private GameMusic _music;

        /// <summary>
        /// The last requested volumes, which FadeIn targets; FadeOut leaves them unchanged so a
        /// later FadeIn restores them.
        /// </summary>
        private float _musicVolume;
        private float _soundVolume;

        public void SetMusicVolume(float volume)
        {
            _musicVolume = volume;
            SetMixerVolume(MusicVolumeParameter, volume);
        }
        
        public void SetSoundsVolume(float volume)
        {
            _soundVolume = volume;
            SetMixerVolume(SoundsVolumeParameter, volume);
        }

        /// <summary>
        /// Maps volume linearly onto -50..0 dB: 1 gives 0, 0.5 gives -25 and 0.2 gives -40.
        /// Anything below float.Epsilon, including 0 and negative values, is sent as -100 instead.
        /// </summary>
        private void SetMixerVolume(string volumeParameter, float volume)
        {
            if (volume < float.Epsilon)
            {
                volume = 0;
                _audioMixer.SetFloat(volumeParameter, -100);
                return;
            }
            _audioMixer.SetFloat(volumeParameter, (1 - volume) * -50);
        }

        public void FadeOut()
        {
            SetMixerVolume(MusicVolumeParameter, 0);
            SetMixerVolume(SoundsVolumeParameter, 0);
        }

        /// <summary>
        /// Must be started as a coroutine by the caller. Both channels start from 0, and each one
        /// still below its target gains 0.01 per frame end, so a target of 0.5 takes roughly 50
        /// frames.
        /// </summary>
        public IEnumerator FadeIn()
        {
            float musicVolume = 0;
            float soundVolume = 0;

            // A single wait object is reused for every iteration.
            var wait = new WaitForEndOfFrame();
            
            while (musicVolume < _musicVolume || soundVolume < _soundVolume)
            {
                if (musicVolume < _musicVolume)
                {
                    musicVolume += 0.01f;
                    SetMixerVolume(MusicVolumeParameter, musicVolume);
                }
                if (soundVolume < _soundVolume)
                {
                    soundVolume += 0.01f;
                    SetMixerVolume(SoundsVolumeParameter, soundVolume);
                }
                yield return wait;
            }
            
            // The last step can overshoot a target by up to 0.01 (a target of 0.505 ends at 0.51),
            // so both channels are finally set to their exact stored volumes.
            SetMixerVolume(MusicVolumeParameter, _musicVolume);
            SetMixerVolume(SoundsVolumeParameter, _soundVolume);
        }
    }
}
