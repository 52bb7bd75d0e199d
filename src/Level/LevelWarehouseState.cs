/*
 * Stores gathered goods and bears in the level's warehouse, which consists of box entities and
 * goal entities in the level world plus GameObjects instantiated from prefabs. TryAddGoods and
 * TryAddBear read the existing boxes through a cached query and decide whether the item fits. They
 * record most effects through the caller's EntityCommandBuffer, so box counts and goal values
 * change only when that buffer plays back. Capacity is the slots used by existing boxes compared
 * with the number of box positions at the warehouse's current upgrade grade. An accepted item
 * raises the matching gather goals and queues a gather effect; a rejected one queues an
 * action-not-allowed effect.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.FX;
using FarmFrenzy.Level.Animals.Farm.Cat;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Goals;
using FarmFrenzy.Level.Goods;
using System;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level
{
    public class LevelWarehouseState
    {
        private const int GoodsBoxCapacity = 10;

        private World _levelWorld;
        private LevelBuildingsState _levelBuildingsState;
        private LevelBuildingsTransformData _levelBuildingsTransformData;

        private LevelWarehouseBoxesPrefabs _boxesPrefabs;
        private AchievementsTracker _achievementsTracker;

        /// <summary>
        /// Matches every existing warehouse box; the count is read-write because TryAddGoods
        /// increments it.
        /// </summary>
        private EntityQuery _warehouseBoxesQuery;
        /// <summary>
        /// Matches the Gather goal entities that LevelState creates, each with the counter this
        /// class increments.
        /// </summary>
        private EntityQuery _goalsQuery;

        public LevelWarehouseState(World levelWorld, LevelWarehouseBoxesPrefabs boxesPrefabs, LevelBuildingsState levelBuildingsState, LevelBuildingsTransformData levelBuildingsTransformData, AchievementsTracker achievementsTracker)
        {
            _boxesPrefabs = boxesPrefabs;
            _levelWorld = levelWorld;
            _achievementsTracker = achievementsTracker;
            _levelBuildingsState = levelBuildingsState;
            _levelBuildingsTransformData = levelBuildingsTransformData;
            _warehouseBoxesQuery = _levelWorld.EntityManager.CreateEntityQuery(ComponentType.ReadOnly<WarehouseBoxSettingsData>(), ComponentType.ReadWrite<WarehouseBoxCurrentBoxesCountData>());
            _goalsQuery = _levelWorld.EntityManager.CreateEntityQuery(ComponentType.ReadOnly<GoalGoodsGatherData>(), ComponentType.ReadWrite<GoalCurrentValueData>());
        }

        /// <summary>
        /// Spawns the box model at the given position, turned 90 degrees about the vertical axis,
        /// and creates an entity that is given only WarehouseBoxSortData.
        /// </summary>
        private void AddBox(LevelWarehouseBox levelWarehouseBox, TransformData transformData)
        {
            var box = UnityEngine.Object.Instantiate(_boxesPrefabs.GetWarehouseBoxPrefab(levelWarehouseBox), transformData.Position, transformData.Rotation);
            box.transform.Rotate(Vector3.up, -90.0f);

            var entity = _levelWorld.EntityManager.CreateEntity();
            _levelWorld.EntityManager.AddComponent<WarehouseBoxSortData>(entity);
        }

        /// <summary>
        /// Returns nothing; whether the goods were accepted shows only in the commands, effects and
        /// achievement calls it makes.
        /// </summary>
        public void TryAddGoods(LevelGoods levelGoods, EntityCommandBuffer postUpdateCommands, Entity goodEntity, Transform goodsTransform)
        {
            var warehouseBoxesEntities = _warehouseBoxesQuery.ToEntityArray(Allocator.Temp);
            var warehouseBoxesSettings = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.Temp);
            var warehouseBoxesCurrentBoxesCounts = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxCurrentBoxesCountData>(Allocator.Temp);

            // Total slots taken by existing boxes, compared below with the number of box positions
            // at the current grade.
            var slotsCount = 0;

            foreach (var warehouseBoxSettings in warehouseBoxesSettings)
            {
                slotsCount += warehouseBoxSettings.SlotsCount;
            }

            // The warehouse slot's grade selects which list of box positions applies, and that
            // list's length is the limit on slots.
            var warehouseBoxGrade = _levelBuildingsState.LevelBuildingsGrades[(int) LevelBuildingSlot.WarehouseSlot];
            var warehouseBoxesCount = _levelBuildingsTransformData.WarehouseBoxes.GetValue(warehouseBoxGrade).Count;

            var targetBox = -1;

            // Among non-full boxes of the matching type, picks the one with the lowest count, with
            // ties going to the later box. For counts [3, 1, 1], index 1 replaces 0, then index 2
            // replaces 1 because 1 < 1 is false, so index 2 is chosen.
            for (int i = 0; i < warehouseBoxesSettings.Length; i++)
            {
                var warehouseBoxSettings = warehouseBoxesSettings[i];
                var warehouseBoxCurrentBoxesCount = warehouseBoxesCurrentBoxesCounts[i];

                // The two enums are compared by integer value, so LevelGoods and the box goods
                // type must share numbering. A box counts as full when its count equals its
                // Capacity.
                if ((int)warehouseBoxSettings.GoodsType == (int)levelGoods && warehouseBoxCurrentBoxesCount.Value != warehouseBoxSettings.Capacity)
                {
                    if (targetBox > -1 && warehouseBoxesCurrentBoxesCounts[targetBox].Value < warehouseBoxCurrentBoxesCount.Value)
                    {
                        continue;
                    }

                    targetBox = i;
                }
            }

            if (targetBox > -1)
            {
                // The increment is deferred through the buffer, so the counts read above still
                // show the old value; two calls before playback both read the same count.
                postUpdateCommands.SetComponent(warehouseBoxesEntities[targetBox], new WarehouseBoxCurrentBoxesCountData { Value = warehouseBoxesCurrentBoxesCounts[targetBox].Value + 1 });
            }

            var created = false;

            // When no box has room, a new box is created only if existing boxes use fewer slots
            // than there are positions, for example 5 used of 6. The goods value is cast straight
            // to LevelWarehouseBox, relying on the same shared numbering.
            if (targetBox == -1 && slotsCount < warehouseBoxesCount)
            {
                AddBox((LevelWarehouseBox)levelGoods, new TransformData(goodsTransform.position));
                // Set only so that the rejection check below does not fire; no box is updated
                // through this index.
                targetBox = 0;
                created = true;
            }

            // Rejected: queue the not-allowed effect, release the temporary arrays and leave the
            // goods untouched.
            if (targetBox == -1)
            {
                var vfxEntity = postUpdateCommands.CreateEntity();
                postUpdateCommands.AddComponent(vfxEntity, new FxSpawnData { TransformData = new TransformData(), Type = FxType.ActionNotAllowed });
                
                warehouseBoxesEntities.Dispose();
                warehouseBoxesSettings.Dispose();
                warehouseBoxesCurrentBoxesCounts.Dispose();
                
                return;
            }

            // These checks read the EntityManager immediately, not through the buffer. Goods
            // gathered by a cat skip the collect counter, and goods that still carry drop data
            // also count as caught in the air.
            if (!_levelWorld.EntityManager.HasComponent<GoodsGatheredByCat>(goodEntity))
            {
                _achievementsTracker.CollectGoods();
            }

            if (_levelWorld.EntityManager.HasComponent<GoodsDropData>(goodEntity))
            {
                _achievementsTracker.CollectGoodsInTheAir();
            }

            // When a new box was created, it takes the goods' place, so the goods object is
            // destroyed now and its entity at playback. Otherwise the goods get
            // GoodsTranslationData and stay in the world.
            if (created)
            {
                UnityEngine.Object.Destroy(goodsTransform.gameObject);
                postUpdateCommands.DestroyEntity(goodEntity);
            }
            else
            {
                postUpdateCommands.AddComponent<GoodsTranslationData>(goodEntity);
            }

            var gatherFxEntity = postUpdateCommands.CreateEntity();
            postUpdateCommands.AddComponent(gatherFxEntity, new FxSpawnData { TransformData = new TransformData(), Type = FxType.GoodsGather });
            
            var goalsGoodsType = _goalsQuery.ToComponentDataArray<GoalGoodsGatherData>(Allocator.Temp);
            var goalsCurrentValues = _goalsQuery.ToComponentDataArray<GoalCurrentValueData>(Allocator.Temp);
            var goalsEntities = _goalsQuery.ToEntityArray(Allocator.Temp);

            // Every gather goal for this goods type gains one. The values are read now, so the
            // same deferred-count rule as for boxes applies.
            for (var i = 0; i < goalsGoodsType.Length; i++)
            {
                if ((int)goalsGoodsType[i].Type != (int)levelGoods)
                {
                    continue;
                }

                postUpdateCommands.SetComponent(goalsEntities[i], new GoalCurrentValueData { Value = goalsCurrentValues[i].Value + 1 });
            }

            goalsGoodsType.Dispose();
            goalsCurrentValues.Dispose();
            goalsEntities.Dispose();
            
            warehouseBoxesEntities.Dispose();
            warehouseBoxesSettings.Dispose();
            warehouseBoxesCurrentBoxesCounts.Dispose();
        }

        /// <summary>
        /// Stores a bear as a new box of its own; unlike goods, a bear is never added to an
        /// existing box.
        /// </summary>
        public void TryAddBear(EntityCommandBuffer postUpdateCommands, Entity bearEntity, Transform bearTransform)
        {
            var warehouseBoxGrade = _levelBuildingsState.LevelBuildingsGrades[(int) LevelBuildingSlot.WarehouseSlot];
            var warehouseBoxesCount = _levelBuildingsTransformData.WarehouseBoxes.GetValue(warehouseBoxGrade).Count;

            var warehouseBoxesEntities = _warehouseBoxesQuery.ToEntityArray(Allocator.Temp);
            var warehouseBoxesSettings = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.Temp);

            var slotsCount = 0;

            foreach (var warehouseBoxSettings in warehouseBoxesSettings)
            {
                slotsCount += warehouseBoxSettings.SlotsCount;
            }

            // Requires room for two more slots. With 4 slots used, 6 positions accept the bear (4
            // + 2 = 6), but 5 positions reject it.
            if (slotsCount + 2 > warehouseBoxesCount)
            {
                var vfxEntity = postUpdateCommands.CreateEntity();
                postUpdateCommands.AddComponent(vfxEntity, new FxSpawnData { TransformData = new TransformData(), Type = FxType.ActionNotAllowed });

                warehouseBoxesEntities.Dispose();
                warehouseBoxesSettings.Dispose();
                
                return;
            }

            // The achievement is recorded before the box is created and the bear removed. The
            // bear's object is destroyed immediately, while its entity goes only at buffer
            // playback.
            _achievementsTracker.CollectBear();

            AddBox(LevelWarehouseBox.Bear, new TransformData(bearTransform.position));
            UnityEngine.Object.Destroy(bearTransform.gameObject);
            postUpdateCommands.DestroyEntity(bearEntity);

            var gatherFxEntity = postUpdateCommands.CreateEntity();
            postUpdateCommands.AddComponent(gatherFxEntity, new FxSpawnData { TransformData = new TransformData(), Type = FxType.GoodsGather });
            
            var goalsGoodsType = _goalsQuery.ToComponentDataArray<GoalGoodsGatherData>(Allocator.Temp);
            var goalsCurrentValues = _goalsQuery.ToComponentDataArray<GoalCurrentValueData>(Allocator.Temp);
            var goalsEntities = _goalsQuery.ToEntityArray(Allocator.Temp);

            // Counts only goals whose gather type is Bear, which LevelState creates for
            // BearGather.
            for (var i = 0; i < goalsGoodsType.Length; i++)
            {
                if (goalsGoodsType[i].Type != LevelWarehouseBox.Bear)
                {
                    continue;
                }

                postUpdateCommands.SetComponent(goalsEntities[i], new GoalCurrentValueData { Value = goalsCurrentValues[i].Value + 1 });
            }

            goalsGoodsType.Dispose();
            goalsCurrentValues.Dispose();
            goalsEntities.Dispose();
            
            // Both exit paths dispose every temporary array they allocated.
            warehouseBoxesEntities.Dispose();
            warehouseBoxesSettings.Dispose();
        }
    }
}
