/*
 * Re-lays out warehouse boxes when a sort request entity exists. It consumes all requests, sorts
 * every box by its settings, and assigns each box a slot transform from the layout for the current
 * warehouse grade. It then adds or sets translation data, which WarehouseBoxTranslationSystem uses
 * to move the box there.
 */
using FarmFrenzy.Core.Level.Buildings;
using Unity.Collections;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    [UpdateBefore(typeof(SpawnSystemGroup))]
    public class WarehouseBoxSortSystem : ComponentSystem
    {
        /// <summary>
        /// Filled in by Zenject injection rather than by the entity world.
        /// </summary>
        [Inject] private LevelBuildingsTransformData _levelBuildingsTransformData;
        [Inject] private LevelBuildingsState _levelBuildingsState;

        private EntityQuery _query;
        private EntityQuery _warehouseBoxesQuery;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            _query = GetEntityQuery(ComponentType.ReadOnly<WarehouseBoxSortData>());
            _warehouseBoxesQuery = GetEntityQuery(ComponentType.ReadOnly<WarehouseBoxSettingsData>(),
                ComponentType.ReadWrite<WarehouseBoxCurrentBoxesCountData>());
        }

        protected override void OnUpdate()
        {
            var needSort = false;

            // Returns before consuming requests, so any pending sort requests survive until the
            // level state is injected.
            if (_levelBuildingsState == null)
                return;

            var grade = _levelBuildingsState.LevelBuildingsGrades[(int) LevelBuildingSlot.WarehouseSlot];
            
            // Every request is destroyed, so several requests in one frame lead to a single sort.
            Entities.With(_query)
                .ForEach((Entity entity) =>
                {
                    needSort = true;
                    PostUpdateCommands.DestroyEntity(entity);
                });

            if (needSort == false)
                return;

            var boxesEntities = _warehouseBoxesQuery.ToEntityArray(Allocator.TempJob);
            var boxesWarehouseBoxSettings = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.TempJob);
            // Entities are paired with their settings so that sorting keeps each entity with its
            // own data.
            var boxEntitiesWithSettings = new NativeArray<BoxEntityWithSettings>(boxesEntities.Length, Allocator.TempJob);

            for (var i = 0; i < boxesEntities.Length; i++)
            {
                boxEntitiesWithSettings[i] = new BoxEntityWithSettings()
                {
                    Entity = boxesEntities[i],
                    WarehouseBoxSettingsData = boxesWarehouseBoxSettings[i],
                };
            }

            // The order comes from WarehouseBoxSettingsData.CompareTo, and boxes earlier in the
            // order claim slots first.
            boxEntitiesWithSettings.Sort();

            var transformDataArray = _levelBuildingsTransformData.WarehouseBoxes.GetValue(_levelBuildingsState.LevelBuildingsGrades[(int) LevelBuildingSlot.WarehouseSlot]);
            // Marks layout slots that earlier boxes have already taken.
            var forbiddenIndexes = new bool[transformDataArray.Count];

            for (var i = 0; i < boxEntitiesWithSettings.Length; i++)
            {
                // Falls back to slot 0 when no free slot qualifies.
                var index = 0;
                
                for (var j = 0; j < forbiddenIndexes.Length; j++)
                {
                    if (forbiddenIndexes[j])
                        continue;

                    var boxEntitySettings = boxEntitiesWithSettings[i];
                    // A box takes the first free slot. At grade 3 or 4, a box using several slots
                    // may start only at an index that is a multiple of 3. Example: at grade 3 with
                    // slots 0 to 2 taken, a 2-slot box starts at 3 and claims 3 and 4.
                    if (boxEntitySettings.WarehouseBoxSettingsData.SlotsCount <= 1
                        || (grade != LevelBuildingGrade.Grade3 && grade != LevelBuildingGrade.Grade4)
                        || j % 3 == 0)
                    {
                        index = j;

                        for (var k = 0;
                            k < boxEntitiesWithSettings[i].WarehouseBoxSettingsData.SlotsCount;
                            k++)
                        {
                            // Claims as many consecutive slots as the box's slot count.
                            forbiddenIndexes[j + k] = true;
                        }
                
                        break;
                    }
                }
                
                var entity = boxEntitiesWithSettings[i].Entity;
                var transformData = new WarehouseBoxTranslationData()
                {
                    Value = transformDataArray[index]
                };

                // Set when a move is already in progress, added otherwise.
                if (EntityManager.HasComponent<WarehouseBoxTranslationData>(entity))
                {
                    PostUpdateCommands.SetComponent(entity, transformData);
                }
                else
                {
                    PostUpdateCommands.AddComponent(entity, transformData);
                }
            }
            
            boxesEntities.Dispose();
            boxesWarehouseBoxSettings.Dispose();
            boxEntitiesWithSettings.Dispose();
        }

        /// <summary>
        /// Sortable wrapper that compares boxes by their settings alone.
        /// </summary>
        private struct BoxEntityWithSettings : System.IComparable<BoxEntityWithSettings>
        {
            public Entity Entity;
            public WarehouseBoxSettingsData WarehouseBoxSettingsData;

            public int CompareTo(BoxEntityWithSettings other)
            {
                return WarehouseBoxSettingsData.CompareTo(other.WarehouseBoxSettingsData);
            }
        }
    }
}
