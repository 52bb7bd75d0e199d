/*
 * Feeds level building configuration into dependency injection. The installer asset carries four
 * serialized data objects and binds each one as a single instance, so consumers can request it by
 * type. It then takes eight systems from the default ECS world and queues them for injection from
 * the same container. GetOrCreateSystem reuses a system that already exists and creates one that
 * is missing.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.Level.Goods;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Buildings
{
    [CreateAssetMenu(fileName = "LevelBuildingsInstaller", menuName = "Installers/LevelBuildingsInstaller")]
    public class LevelBuildingsInstaller : ScriptableObjectInstaller<LevelBuildingsInstaller>
    {
        [SerializeField]
        private LevelBuildingsPrefabs _levelBuildingsPrefabs;
        [SerializeField]
        private LevelBuildingsTransformData _levelBuildingsTransformData;
        [SerializeField]
        private LevelGrassPrefabs _levelGrassPrefabs;
        [SerializeField]
        private LevelWarehouseBoxesPrefabs _levelWarehouseBoxesPrefabs;

        public LevelBuildingsTransformData LevelBuildingsTransformData => _levelBuildingsTransformData;
        
        public override void InstallBindings()
        {
            // The default world must already exist when bindings install, because every system
            // below is fetched from it.
            World world = World.DefaultGameObjectInjectionWorld;
            
            Container.BindInstance(_levelBuildingsPrefabs);
            Container.BindInstance(_levelBuildingsTransformData);
            Container.BindInstance(_levelGrassPrefabs);
            Container.BindInstance(_levelWarehouseBoxesPrefabs);
            
            // QueueForInject fills the systems' inject members when the container initializes, not
            // at this call, so the instances bound above are available to them.
            Container.QueueForInject(world.GetOrCreateSystem<GrassFieldSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<GrassSpawnSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<WaterPump.StateSystemIdle>());
            Container.QueueForInject(world.GetOrCreateSystem<GoodsGatherSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<ProducerBuilding.StateSystemWork>());
            Container.QueueForInject(world.GetOrCreateSystem<Car.StateArriveSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<Plane.StateArriveSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<WarehouseBoxSortSystem>());
        }
    }
}
