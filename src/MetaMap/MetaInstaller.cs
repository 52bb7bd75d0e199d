/*
 * Installs the meta-map dependencies. It binds the three serialized config assets as container
 * instances and queues three systems from the default ECS world for field injection: building
 * spawn, coin click and coin spawn. GetOrCreateSystem creates those systems if they do not exist
 * yet, so they get their configs when the container processes its inject queue.
 */
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Configs;
using FarmFrenzy.MetaMap.Config;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.MetaMap.MetaMap.Coin;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Rendering;
using Zenject;

namespace FarmFrenzy.MetaMap
{
    [CreateAssetMenu(fileName = "MetaInstaller", menuName = "Installers/MetaInstaller")]
    public class MetaInstaller : ScriptableObjectInstaller<MetaInstaller>
    {
        [SerializeField] private BuildingUpgradesPriceConfig _buildingUpgradesPrice;
        
        [SerializeField] private MetaConfig _metaConfig;

        [SerializeField] private MetaBuildingsSpawnConfig _metaBuildingsSpawnConfig;

        public MetaBuildingsSpawnConfig MetaBuildingsSpawnConfig => _metaBuildingsSpawnConfig;

        public override void InstallBindings()
        {
            Container.BindInstance(_buildingUpgradesPrice);
            Container.BindInstance(_metaConfig);
            Container.BindInstance(_metaBuildingsSpawnConfig);
            
            // The systems belong to the ECS world rather than the container, so they are queued
            // for injection instead of being bound.
            var world = World.DefaultGameObjectInjectionWorld;
            Container.QueueForInject(world.GetOrCreateSystem<MetaBuildingSpawnSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<CoinClickSystem>());
            Container.QueueForInject(world.GetOrCreateSystem<CoinSpawnSystem>());
        }
    }
}
