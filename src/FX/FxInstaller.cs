/*
 * Installer that binds the FX prefab table and queues FxSpawnSystem, fetched or created from the
 * default ECS world, for injection, since the container does not build that system.
 */
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.FX
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Spawn/FX config", order = 5)]
    public class FxInstaller : ScriptableObjectInstaller<FxInstaller>
    {
        [SerializeField] private FxPrefabs _fxPrefabs;

        public override void InstallBindings()
        {

            Container.BindInstance(_fxPrefabs);
            Container.QueueForInject(World.DefaultGameObjectInjectionWorld.GetOrCreateSystem<FxSpawnSystem>());
        }
    }
}
