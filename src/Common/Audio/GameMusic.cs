/*
 * Switches a single AudioSource between two assigned clips and pauses all audio while the
 * application is out of focus.
 */
using UnityEngine;

namespace FarmFrenzy.Common.Audio
{
    public class GameMusic : MonoBehaviour
    {
        [SerializeField] private AudioSource _audioSource;
        [SerializeField] private AudioClip _mainMusic;
        [SerializeField] private AudioClip _gameMusic;

        public void PlayMainMusic()
        {
            // Changing the clip and calling Play starts the new clip from its beginning.
            _audioSource.clip = _mainMusic;
            _audioSource.Play();
        }
        
        public void PlayGameMusic()
        {
            _audioSource.clip = _gameMusic;
            _audioSource.Play();
        }

        private void OnApplicationFocus(bool hasFocus)
        {
            // AudioListener.pause is global, so losing focus pauses every audio source, not just
            // this one.
            AudioListener.pause = !hasFocus;
        }
    }
}
