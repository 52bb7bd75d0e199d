using System;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.FX;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Farm.Cat;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Goods;
using GameOn.EnumedArray;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // Goods on the field going to the warehouse boxes, clicked or fetched by the cat: the level's goods, warehouse and cat
    // systems in a World, injected as LevelBuildingsInstaller queues them, beside a grade-1 warehouse with one box place.
    public class GoodsTests : IDisposable
    {
        private readonly LevelEnv _env = new LevelEnv(profiles: false);
        private readonly LevelGoodsState _goods;
        private readonly EntityQuery _boxes;

        public GoodsTests()
        {
            var world = _env.World;
            var place = new TransformDataArray { Count = 1 };
            place[0] = new TransformData(new Vector3(-40f, 1f, 0f));
            var transforms = new LevelBuildingsTransformData
            {
                BuildingSlots = new EnumedArray<TransformData, LevelBuildingSlot>(),
                WarehouseBoxes = One(LevelBuildingGrade.Grade1, place)
            };
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_slotsSettings", EmptySlots());

            // An egg box holds two eggs and shows its count on its label.
            var box = _env.Prefab("BoxEgg");
            new GameObject("Label", typeof(TextMesh)).transform.SetParent(box.transform);
            box.AddComponent<ScriptableConverterBehaviour>().Set("_converter", ScriptableObject.CreateInstance<WarehouseBoxConverter>()
                .Set("_settings", new WarehouseBoxSettingsData().Set("_capacity", 2).Set("_goodsType", LevelWarehouseBox.Egg).Set("_slotsCount", 1)));
            var egg = _env.Prefab("Egg");
            egg.AddComponent<GoodsProxy>();

            var buildings = new LevelBuildingsState(world, null, transforms, level, null);
            _env.Container.BindInstance(transforms);
            _env.Container.BindInstance(buildings);
            _env.Container.BindInstance(new LevelWarehouseState(world, new LevelWarehouseBoxesPrefabs().Set("_boxesPrefabs", One(LevelWarehouseBox.Egg, box)), buildings, transforms, new AchievementsTracker()));
            _goods = new LevelGoodsState(new LevelGoodsPrefabs().Set("_prefabs", One(LevelGoods.Egg, egg)), world);

            // In the order the level's groups run them: conversion, box sorting, the cat, goods, warehouse, the pointer cleared.
            _env.Systems = new ComponentSystemBase[]
            {
                world.GetOrCreateSystem<ConvertToEntitySystem>(), world.GetOrCreateSystem<WarehouseBoxSortSystem>(),
                world.GetOrCreateSystem<StateTransitionSystem>(), world.GetOrCreateSystem<StateSystemFindDestination>(),
                world.GetOrCreateSystem<StateSystemWalk>(), world.GetOrCreateSystem<GoodsGatherSystem>(),
                world.GetOrCreateSystem<GoodsTranslationSystem>(), world.GetOrCreateSystem<WarehouseBoxTranslationSystem>(),
                world.GetOrCreateSystem<WarehouseBoxCounterSystem>(), world.GetOrCreateSystem<PointerUpCleanupSystem>()
            };
            foreach (var system in _env.Systems) _env.Container.Inject(system);
            _boxes = _env.Manager.CreateEntityQuery(ComponentType.ReadOnly<WarehouseBoxCurrentBoxesCountData>());
        }

        [Fact]
        public void ClickedGoodsGoToTheWarehouseWhileItHasRoom()
        {
            var eggs = new[] { Egg(new Vector3(0f, 0f, 5f)), Egg(new Vector3(5f, 0f, 5f)), Egg(new Vector3(10f, 0f, 5f)) };
            _env.Frames(1);

            // The first egg becomes a box of one where it lay; the box moves to its place by the warehouse.
            Click(eggs[0]);
            _env.Frames(30);
            Assert.True(eggs[0] == null);
            var label = _env.Manager.GetComponentObject<Transform>(_boxes.GetSingletonEntity()).GetComponentInChildren<TextMesh>();
            Assert.Equal(new Vector3(-40f, 1f, 0f), label.transform.parent.position);
            Assert.Equal("1", label.text);

            // The second goes into that box and flies to the warehouse.
            Click(eggs[1]);
            _env.Frames(1);
            Assert.True(_env.Manager.HasComponent<GoodsTranslationData>(eggs[1].GameObjectEntity));
            _env.Frames(30);
            Assert.True(eggs[1] == null);
            Assert.Equal("2", label.text);

            // The box is full and there is no place for another: the third stays on the field.
            Click(eggs[2]);
            _env.Frames(30);
            Assert.False(eggs[2] == null);
            Assert.False(_env.Manager.HasComponent<GoodsTranslationData>(eggs[2].GameObjectEntity));
            Assert.Equal(2, _boxes.GetSingleton<WarehouseBoxCurrentBoxesCountData>().Value);
            var fx = _env.Manager.CreateEntityQuery(ComponentType.ReadOnly<FxSpawnData>()).ToComponentDataArray<FxSpawnData>(Allocator.Temp);
            Assert.Equal(1, fx.Count(f => f.Type == FxType.ActionNotAllowed));
        }

        [Fact]
        public void CatWalksToGoodsAndGathersThem()
        {
            var cat = new GameObject("Cat", typeof(NavMeshAgent));
            cat.transform.position = new Vector3(10f, 0f, 0f);
            cat.GetComponent<NavMeshAgent>().speed = 6f;
            cat.AddComponent<GameObjectEntityProxy>().Set("_proxyInstallers", new ScriptableProxyInstaller[] { ScriptableObject.CreateInstance<CatConverter>() });
            cat.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            var egg = Egg(new Vector3(-8f, 0f, 0f));
            _env.Frames(1);
            Assert.True(_env.Manager.HasComponent<GoodsAwaitsCat>(egg.GameObjectEntity));
            Assert.True(_boxes.IsEmptyIgnoreFilter);

            for (var i = 0; i < 150 && egg != null; i++) _env.Frames(1);
            Assert.True(egg == null);
            Assert.True(Vector3.Distance(cat.transform.position, new Vector3(-8f, 0f, 0f)) < 1.5f);
            Assert.Equal(1, _boxes.GetSingleton<WarehouseBoxCurrentBoxesCountData>().Value);
        }

        public void Dispose() => _env.Dispose();

        private GoodsProxy Egg(Vector3 position)
        {
            _goods.AddGood(LevelGoods.Egg, new TransformData(position));
            return Array.Find(Object.FindObjectsOfType<GoodsProxy>(), g => g.transform.position == position);
        }

        // What PointerUpSystem leaves on a clicked entity.
        private void Click(GoodsProxy goods) => _env.Manager.AddComponent<PointerUpData>(goods.GameObjectEntity);
    }
}
