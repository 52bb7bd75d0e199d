/*
 * Zenject installer asset that binds the serialized prefab table as an instance and hands the
 * ProduceSystem of the default ECS world to the container for injection.
 */
using FarmFrenzy.Level.Animals.Producing;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Animals
{
    [CreateAssetMenu(menuName = "Installers/LevelAnimalsInstaller", fileName = "LevelAnimalsInstaller")]
    public class LevelAnimalsInstaller : ScriptableObjectInstaller<LevelAnimalsInstaller>
    {
        [SerializeField]
        private LevelAnimalsPrefabs _levelAnimalsPrefabs;
        
        public override void InstallBindings()
        {
            var world = Unity.Entities.World.DefaultGameObjectInjectionWorld;
            
            Container.BindInstance(_levelAnimalsPrefabs);
            // GetOrCreateSystem creates the system if the world lacks it; QueueForInject defers
            // filling its injected members until the container resolves them, not at this call.
            Container.QueueForInject(world.GetOrCreateSystem<ProduceSystem>());
        }
    }
}
