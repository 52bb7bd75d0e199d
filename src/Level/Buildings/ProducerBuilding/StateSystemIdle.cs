/*
 * Handles clicks on idle, unbroken producer buildings. For each clicked building it repeatedly
 * checks whether the warehouse holds the whole production cost and deducts it, up to the
 * configured run count. It then writes box counts back, destroys emptied boxes and requests a
 * warehouse re-sort. If at least one run was paid, it requests a transition to Work; otherwise it
 * shows a not-allowed effect and help.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.FX;
using FarmFrenzy.Level.Buildings.Warehouse;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    [UpdateInGroup(typeof(ProducerBuildingSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemIdle : ComponentSystem
    {
        private EntityQuery _query;
        private EntityQuery _warehouseBoxesQuery;

        protected override void OnCreate()
        {
            base.OnCreate();
            
            // Matches only idle buildings clicked this frame that are not broken.
            _query = GetEntityQuery(ComponentType.ReadOnly<ProducerBuildingIdleStateData>(),
                ComponentType.ReadOnly<ProducerBuildingSettingsData>(),
                ComponentType.ReadOnly<PointerUpData>(),
                ComponentType.Exclude<ProducerBuildingBroken>());
            _warehouseBoxesQuery = GetEntityQuery(ComponentType.ReadOnly<WarehouseBoxSettingsData>(),
                ComponentType.ReadWrite<WarehouseBoxCurrentBoxesCountData>());
        }

        protected override void OnUpdate()
        {
            // These snapshots are taken once per update and shared by every clicked building, so
            // deductions made for one building are visible to the next.
            var boxesEntities = _warehouseBoxesQuery.ToEntityArray(Allocator.TempJob);
            var warehouseBoxes = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.TempJob);
            var warehouseBoxesCounts = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxCurrentBoxesCountData>(Allocator.TempJob);
            
            Entities.With(_query)
                .ForEach((Entity entity,
                          DynamicBuffer<GoodsWithCount> costBufferElements,
                          ref ProducerBuildingSettingsData producerBuildingSettingsData,
                          ref ProducerBuildingCurrentProductionCountData producerBuildingCurrentProductionCountData) =>
            {
                // The counter is reset on each click, so it counts only the runs paid for in this
                // click.
                producerBuildingCurrentProductionCountData.Value = 0;
                // Example: with a cost of 2 wheat, 3 runs allowed and 5 wheat stored, run 1 leaves
                // 3, run 2 leaves 1, and run 3 fails, giving a count of 2.
                for (var i = 0; i < producerBuildingSettingsData.GoodsCount; i++)
                {
                    bool canProduceGoods = true;
                    foreach (var goodsCost in costBufferElements)
                    {
                        // Stock is summed over every box of the matching goods type, so a cost can
                        // be paid from several boxes.
                        int sumOfAllGoods = 0;
                        for (int j = 0; j < warehouseBoxes.Length; j++)
                        {
                            WarehouseBoxSettingsData warehouseBoxSettings = warehouseBoxes[j];
                            if ((int) warehouseBoxSettings.GoodsType == (int) goodsCost.GoodsType)
                            {
                                sumOfAllGoods += warehouseBoxesCounts[j].Value;
                            }
                        }

                        if (goodsCost.GoodsCount > sumOfAllGoods)
                        {
                            canProduceGoods = false;
                            break;
                        }
                    }

                    // The loop stops at the first run that cannot be afforded, and deductions from
                    // earlier runs are kept. Each run is checked against every cost entry before
                    // anything is deducted.
                    if (!canProduceGoods)
                        break;

                    producerBuildingCurrentProductionCountData.Value++;
                        
                    foreach (var goodsCost in costBufferElements)
                    {
                        // Goods are deducted in a second pass, because the check above has already
                        // shown the full amount exists across the boxes.
                        var totalGoodsRemainsToRemove = goodsCost.GoodsCount;
                        // The outer loop uses its index only for the type test, so it repeats the
                        // smallest-box search once for each box of the matching type.
                        for (int j = 0; j < warehouseBoxes.Length; j++)
                        {
                            WarehouseBoxSettingsData warehouseBoxSettings = warehouseBoxes[j];
                            if ((int) warehouseBoxSettings.GoodsType == (int) goodsCost.GoodsType)
                            {
                                // Finds the non-empty box of this type with the smallest count.
                                // Ties go to the later index because of the >= comparison.
                                var minBoxIndex = -1;
                                for (int z = 0; z < warehouseBoxes.Length; z++)
                                {
                                    WarehouseBoxSettingsData warehouseBoxSettingsData = warehouseBoxes[z];
                                    if ((int) warehouseBoxSettingsData.GoodsType == (int) goodsCost.GoodsType && warehouseBoxesCounts[z].Value != 0)
                                    {
                                        if (minBoxIndex <= -1 || warehouseBoxesCounts[minBoxIndex].Value <= 0
                                            || warehouseBoxesCounts[minBoxIndex].Value >= warehouseBoxesCounts[z].Value)
                                            minBoxIndex = z;
                                    }
                                }

                                if (minBoxIndex != -1)
                                {
                                    var warehouseBoxesCount = warehouseBoxesCounts[minBoxIndex];
                                    // Example: needing 3 from boxes holding 1 and 4, the first
                                    // pass takes 1 from the smaller box and the next takes 2 from
                                    // the other, leaving 2.
                                    var minAmount = math.min(totalGoodsRemainsToRemove, warehouseBoxesCount.Value);

                                    warehouseBoxesCount.Value -= minAmount;
                                    totalGoodsRemainsToRemove -= minAmount;
                                    warehouseBoxesCounts[minBoxIndex] = warehouseBoxesCount;
                                    
                                    if (totalGoodsRemainsToRemove == 0)
                                        break;
                                }
                            }
                        }
                    }
                }

                // This runs inside the per-building loop, so box counts are written back after
                // each clicked building.
                for (var i = 0; i < warehouseBoxesCounts.Length; i++)
                {
                    if (warehouseBoxesCounts[i].Value == 0)
                    {
                        // Child entities of an emptied box are destroyed through the command
                        // buffer, together with the box entity itself.
                        if (EntityManager.HasComponent<Child>(boxesEntities[i]))
                        {
                            var bufferChildren = EntityManager.GetBuffer<Child>(boxesEntities[i]);
                            foreach (var child in bufferChildren)
                            {
                                PostUpdateCommands.DestroyEntity(child.Value);
                            }
                        }
                        
                        // The box GameObject is destroyed right away, while the entity destruction
                        // waits for command buffer playback.
                        Object.Destroy(EntityManager.GetComponentObject<Transform>(boxesEntities[i]).gameObject);
                        
                        PostUpdateCommands.DestroyEntity(boxesEntities[i]);
                        // A request entity tells WarehouseBoxSortSystem to lay out the remaining
                        // boxes again.
                        var sortEntity = PostUpdateCommands.CreateEntity();
                        PostUpdateCommands.AddComponent<WarehouseBoxSortData>(sortEntity);
                    }
                    else
                    {
                        PostUpdateCommands.SetComponent(boxesEntities[i], 
                            warehouseBoxesCounts[i]);
                    }
                }

                if (producerBuildingCurrentProductionCountData.Value > 0)
                {
                    // Added rather than set, so this also works when the transition component is
                    // absent.
                    PostUpdateCommands.AddComponent(entity, new ProducerBuildingTransitionData()
                    {
                        State = ProducerBuildingState.Work
                    });

                    var clickEffectEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(clickEffectEntity, new FxSpawnData()
                    {
                        TransformData = new TransformData(),
                        Type = FxType.HouseClick
                    });
                }
                else
                {
                    var notAllowedEffectEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(notAllowedEffectEntity, new FxSpawnData()
                    {
                        TransformData = new TransformData(),
                        Type = FxType.ActionNotAllowed
                    });
                    // Shown when not even one production run could be paid for.
                    PostUpdateCommands.AddComponent<ProducerBuildingShowHelp>(entity);
                }
            });

            // The temporary arrays are released only after all clicked buildings have used them.
            warehouseBoxes.Dispose();
            warehouseBoxesCounts.Dispose();
            boxesEntities.Dispose();
        }
    }
}
