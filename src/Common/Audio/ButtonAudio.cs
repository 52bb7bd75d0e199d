/*
 * Plays the AudioSource on this object whenever the Button on the same object is clicked; if there
 * is no Button, nothing is hooked up.
 */
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.Common.Audio
{
    public class ButtonAudio : MonoBehaviour
    {
        private AudioSource _audioSource;

        private void Start()
        {
            _audioSource = GetComponent<AudioSource>();

            var button = GetComponent<Button>();
            if (button == null)
                return;
            
            button.onClick.AddListener(PlaySound);
        }

        private void PlaySound()
        {
            _audioSource.Play();
        }
    }
}
