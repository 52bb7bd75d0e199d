/*
 * Binds the disaster prefab table, then queues the bear GatherSystem from the default ECS world
 * for injection, so it can receive bindings from this container when the container initializes.
 */
using FarmFrenzy.Level.Animals.Wild.Bear;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Disasters
{
    [CreateAssetMenu(fileName = "LevelDisastersInstaller", menuName = "Installers/LevelDisastersInstaller")]
    public class LevelDisastersInstaller : ScriptableObjectInstaller<LevelDisastersInstaller>
    {
        [SerializeField]
        private LevelDisastersPrefabs _levelDisastersPrefabs;
        
        public override void InstallBindings()
        {
            World world = World.DefaultGameObjectInjectionWorld;
            
            Container.BindInstance(_levelDisastersPrefabs);
            Container.QueueForInject(world.GetOrCreateSystem<GatherSystem>());
        }
    }
}
