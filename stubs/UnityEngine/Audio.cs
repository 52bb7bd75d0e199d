// Stand-in for Unity's audio: AudioSource, AudioClip, AudioListener, UnityEngine.Audio.AudioMixer (Unity cannot be had here).
// Nothing is heard; sources keep their settings and know whether a clip is still playing (clip length / pitch in unscaled time).
// Host API: AudioClip.Create(name, lengthSamples, channels, frequency, stream) makes a blank clip of the given length;
// new AudioMixer() and mixer.AddGroup(name) make a mixer and its groups.
using System.Collections.Generic;
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        [SerializeField] private int _samples;
        [SerializeField] private int _channels = 1;
        [SerializeField] private int _frequency = 44100;

        private AudioClip()
        {
        }

        public float length => _frequency > 0 ? (float)_samples / _frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, _samples = lengthSamples, _channels = channels, _frequency = frequency };
    }

    public static class AudioListener
    {
        public static bool pause { get; set; }
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip _clip;
        [SerializeField] private float _pitch = 1f;
        [SerializeField] private bool _loop;
        [SerializeField] private bool _playOnAwake = true;
        [SerializeField] private AudioMixerGroup _outputAudioMixerGroup;
        private bool _playing;
        private float _position;
        private float _lastUpdate;

        public AudioClip clip { get => _clip; set => _clip = value; }
        public bool loop { get => _loop; set => _loop = value; }
        public bool playOnAwake { get => _playOnAwake; set => _playOnAwake = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => _outputAudioMixerGroup; set => _outputAudioMixerGroup = value; }

        public bool isPlaying
        {
            get
            {
                Advance();
                return _playing;
            }
        }

        private void Advance()
        {
            float now = Time.unscaledTime;
            if (_playing && !AudioListener.pause)
            {
                _position += (now - _lastUpdate) * Mathf.Abs(_pitch);
                float len = _clip != null ? _clip.length : 0f;
                if (_position >= len)
                {
                    if (_loop && len > 0f) _position %= len;
                    else
                    {
                        _playing = false;
                        _position = 0f;
                    }
                }
            }
            _lastUpdate = now;
        }

        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            Advance();
            _playing = _clip != null;
            _position = 0f;
        }

        public void Stop()
        {
            _playing = false;
            _position = 0f;
        }

        private void OnEnable()
        {
            if (_playOnAwake && _clip != null) Play();
        }

        private void OnDisable() => Stop();
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        [SerializeField] private List<string> _names = new List<string>();
        [SerializeField] private List<float> _values = new List<float>();
        [SerializeField] private List<AudioMixerGroup> _groups = new List<AudioMixerGroup>();

        /// <summary>
        /// Any name is accepted, stored and answered with true here, while Unity's SetFloat returns
        /// false for a name that is not an exposed parameter of the mixer.
        /// </summary>
        public bool SetFloat(string name, float value)
        {
            int i = _names.IndexOf(name);
            if (i >= 0) _values[i] = value;
            else
            {
                _names.Add(name);
                _values.Add(value);
            }
            return true;
        }

        public bool GetFloat(string name, out float value)
        {
            int i = _names.IndexOf(name);
            value = i >= 0 ? _values[i] : 0f;
            return i >= 0;
        }

        public AudioMixerGroup AddGroup(string name)
        {
            var g = new AudioMixerGroup { name = name };
            _groups.Add(g);
            return g;
        }
    }

    public class AudioMixerGroup : Object
    {
        internal AudioMixerGroup()
        {
        }
    }
}
