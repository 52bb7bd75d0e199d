/*
 * Binds the Preloader as a single instance made from a new copy of the serialized prefab, and
 * binds the scene list so the Preloader can inject it.
 */
using FarmFrenzy.Configs;
using FarmFrenzy.UI;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Scenes
{
    [CreateAssetMenu(fileName = "ScenesInstaller", menuName = "Installers/ScenesInstaller")]
    public class ScenesInstaller : ScriptableObjectInstaller<ScenesInstaller>
    {
        [SerializeField]
        private GameObject _preloaderPrefab;

        [SerializeField]
        private GameScenes _gameScenes;

        public GameScenes GameScenes => _gameScenes;

        public override void InstallBindings()
        {
            Container.Bind<Preloader>().FromComponentInNewPrefab(_preloaderPrefab).AsSingle();
            Container.BindInstance(_gameScenes);
        }
    }
}
