/*
 * Registers audio with Zenject: one music player instantiated from a prefab when the container is
 * built, the mixer asset, and a single shared AudioService.
 */
using UnityEngine;
using UnityEngine.Audio;
using Zenject;

namespace FarmFrenzy.Common.Audio
{
    [CreateAssetMenu(fileName = "AudioInstaller", menuName = "Installers/AudioInstaller")]
    public class AudioInstaller : ScriptableObjectInstaller<AudioInstaller>
    {
        [SerializeField] private GameObject _musicPrefab;
        [SerializeField] private AudioMixer _audioMixer;

        public override void InstallBindings()
        {
            // NonLazy creates the prefab instance as soon as bindings resolve, rather than waiting
            // for the first injection.
            Container.Bind<GameMusic>().FromComponentInNewPrefab(_musicPrefab).AsSingle().NonLazy();
            Container.Bind<AudioMixer>().FromInstance(_audioMixer);
            Container.Bind<AudioService>().AsSingle();
        }
    }
}
