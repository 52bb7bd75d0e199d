/*
 * Handles each pending building spawn request. If a building of the same type already exists, that
 * building is marked to disappear. A new GameObject for the requested grade is created at zero
 * scale, with a proxy that converts it into an animating entity. Requests are tagged so they are
 * handled once, and the temporary arrays are freed at the end of the update.
 */
using System.Linq;
using FarmFrenzy.Common.Spawn;
using FarmFrenzy.MetaMap.Config;
using Unity.Collections;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.MetaBuildings
{
    [UpdateInGroup(typeof(SpawnSystemGroup))]
    public class MetaBuildingSpawnSystem : ComponentSystem
    {
        [Inject]
        private MetaBuildingsSpawnConfig _metaBuildingsSpawnConfig;

        private EntityQuery _spawnQuery;
        private EntityQuery _buildingQuery;

        protected override void OnCreate()
        {
            base.OnCreate();

            _spawnQuery = GetEntityQuery(ComponentType.ReadOnly<MetaBuildingSpawnData>(),
                ComponentType.Exclude<SpawnCleanupData>());
            // This query finds buildings already placed in the world, identified by their
            // BuildingClickData type.
            _buildingQuery = GetEntityQuery(ComponentType.ReadOnly<BuildingClickData>());
        }

        protected override void OnUpdate()
        {
            // The snapshot is taken before the loop, so buildings spawned this frame are not in
            // it. Two requests for one type in the same frame would both target the same old
            // building.
            var buildings = _buildingQuery.ToComponentDataArray<BuildingClickData>(Allocator.Temp);
            // Both arrays come from the same query, so an index into one matches the other.
            var buildingEntities = _buildingQuery.ToEntityArray(Allocator.TempJob);
            Entities.With(_spawnQuery)
                .ForEach((Entity entity, ref MetaBuildingSpawnData metaBuildingSpawnData) =>
                {
                    // The ref parameter is copied to a local because ref parameters cannot be
                    // captured by the LINQ lambdas below.
                    var data = metaBuildingSpawnData;
                    int buildingIndex;
                    
                    if (buildings.Any(b => b.Type == data.Type))
                    {
                        // Only the first existing building of the matching type is marked to
                        // disappear.
                        buildingIndex = buildings.Select((b, index) => (b, index)).First(b => b.b.Type == data.Type).index;
                        PostUpdateCommands.AddComponent<MetaBuildingDisappearData>(buildingEntities[buildingIndex]);
                    }
                    
                    // The grade is passed as its integer value to pick the prefab.
                    var building = _metaBuildingsSpawnConfig.SpawnBuilding(metaBuildingSpawnData.Type, (int)metaBuildingSpawnData.Grade);

                    building.transform.localScale = UnityEngine.Vector3.zero;

                    var proxy = building.AddComponent<MetaBuildingProxy>();
                    proxy.AppearSettingsData = new MetaProducerBuildingAppearSettingsData
                    {
                        AppearEasing = _metaBuildingsSpawnConfig.AppearEasing,
                        AppearTime = _metaBuildingsSpawnConfig.AppearTime
                    };
                    
                    PostUpdateCommands.AddComponent<SpawnCleanupData>(entity);
                });

            // Both native arrays are disposed every update, after the ForEach no longer uses them.
            buildings.Dispose();
            buildingEntities.Dispose();
        }
    }
}
