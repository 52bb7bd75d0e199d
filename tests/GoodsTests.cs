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
using Unity.Core;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // Goods on the field going to the warehouse boxes, clicked or fetched by the cat: the level's goods, warehouse and cat
    // systems in a World, injected as LevelBuildingsInstaller queues them, beside a grade-1 warehouse with one box place.
    public class GoodsTests : IDisposable
    {
        private const float Frame = 1f / 30f;
        private readonly World _world = new World("Level");
        private readonly GameObject _prefabs = new GameObject("Prefabs");
        private readonly ComponentSystemBase[] _systems;
        private readonly LevelGoodsState _goods;
        private readonly EntityQuery _boxes;
        private double _elapsed;

        public GoodsTests()
        {
            World.DefaultGameObjectInjectionWorld = _world;
            _prefabs.SetActive(false);

            var place = new TransformDataArray { Count = 1 };
            place[0] = new TransformData(new Vector3(-40f, 1f, 0f));
            var transforms = new LevelBuildingsTransformData
            {
                BuildingSlots = new EnumedArray<TransformData, LevelBuildingSlot>(),
                WarehouseBoxes = new EnumedArray<TransformDataArray, LevelBuildingGrade>()
            };
            transforms.WarehouseBoxes.SetValue(LevelBuildingGrade.Grade1, place);
            var slots = new EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot>();
            foreach (LevelBuildingSlot slot in Enum.GetValues(typeof(LevelBuildingSlot))) slots.SetValue(slot, new LevelBuildingSlotConfiguration());
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_slotsSettings", slots);

            // An egg box holds two eggs and shows its count on its label.
            var box = Prefab("BoxEgg");
            new GameObject("Label", typeof(TextMesh)).transform.SetParent(box.transform);
            box.AddComponent<ScriptableConverterBehaviour>().Set("_converter", ScriptableObject.CreateInstance<WarehouseBoxConverter>()
                .Set("_settings", new WarehouseBoxSettingsData().Set("_capacity", 2).Set("_goodsType", LevelWarehouseBox.Egg).Set("_slotsCount", 1)));
            var boxes = new EnumedArray<GameObject, LevelWarehouseBox>();
            boxes.SetValue(LevelWarehouseBox.Egg, box);
            var egg = Prefab("Egg");
            egg.AddComponent<GoodsProxy>();
            var goods = new EnumedArray<GameObject, LevelGoods>();
            goods.SetValue(LevelGoods.Egg, egg);

            var buildings = new LevelBuildingsState(_world, null, transforms, level, null);
            var container = new DiContainer();
            container.BindInstance(transforms);
            container.BindInstance(buildings);
            container.BindInstance(new LevelWarehouseState(_world, new LevelWarehouseBoxesPrefabs().Set("_boxesPrefabs", boxes), buildings, transforms, new AchievementsTracker()));
            _goods = new LevelGoodsState(new LevelGoodsPrefabs().Set("_prefabs", goods), _world);

            // In the order the level's groups run them: conversion, box sorting, the cat, goods, warehouse, the pointer cleared.
            _systems = new ComponentSystemBase[]
            {
                _world.GetOrCreateSystem<ConvertToEntitySystem>(), _world.GetOrCreateSystem<WarehouseBoxSortSystem>(),
                _world.GetOrCreateSystem<StateTransitionSystem>(), _world.GetOrCreateSystem<StateSystemFindDestination>(),
                _world.GetOrCreateSystem<StateSystemWalk>(), _world.GetOrCreateSystem<GoodsGatherSystem>(),
                _world.GetOrCreateSystem<GoodsTranslationSystem>(), _world.GetOrCreateSystem<WarehouseBoxTranslationSystem>(),
                _world.GetOrCreateSystem<WarehouseBoxCounterSystem>(), _world.GetOrCreateSystem<PointerUpCleanupSystem>()
            };
            foreach (var system in _systems) container.Inject(system);
            _boxes = _world.EntityManager.CreateEntityQuery(ComponentType.ReadOnly<WarehouseBoxCurrentBoxesCountData>());
        }

        [Fact]
        public void ClickedGoodsGoToTheWarehouseWhileItHasRoom()
        {
            var eggs = new[] { Egg(new Vector3(0f, 0f, 5f)), Egg(new Vector3(5f, 0f, 5f)), Egg(new Vector3(10f, 0f, 5f)) };
            Frames(1);

            // The first egg becomes a box of one where it lay; the box moves to its place by the warehouse.
            Click(eggs[0]);
            Frames(30);
            Assert.True(eggs[0] == null);
            var label = _world.EntityManager.GetComponentObject<Transform>(_boxes.GetSingletonEntity()).GetComponentInChildren<TextMesh>();
            Assert.Equal(new Vector3(-40f, 1f, 0f), label.transform.parent.position);
            Assert.Equal("1", label.text);

            // The second goes into that box and flies to the warehouse.
            Click(eggs[1]);
            Frames(1);
            Assert.True(_world.EntityManager.HasComponent<GoodsTranslationData>(eggs[1].GameObjectEntity));
            Frames(30);
            Assert.True(eggs[1] == null);
            Assert.Equal("2", label.text);

            // The box is full and there is no place for another: the third stays on the field.
            Click(eggs[2]);
            Frames(30);
            Assert.False(eggs[2] == null);
            Assert.False(_world.EntityManager.HasComponent<GoodsTranslationData>(eggs[2].GameObjectEntity));
            Assert.Equal(2, _boxes.GetSingleton<WarehouseBoxCurrentBoxesCountData>().Value);
            var fx = _world.EntityManager.CreateEntityQuery(ComponentType.ReadOnly<FxSpawnData>()).ToComponentDataArray<FxSpawnData>(Allocator.Temp);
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
            Frames(1);
            Assert.True(_world.EntityManager.HasComponent<GoodsAwaitsCat>(egg.GameObjectEntity));
            Assert.True(_boxes.IsEmptyIgnoreFilter);

            for (var i = 0; i < 150 && egg != null; i++) Frames(1);
            Assert.True(egg == null);
            Assert.True(Vector3.Distance(cat.transform.position, new Vector3(-8f, 0f, 0f)) < 1.5f);
            Assert.Equal(1, _boxes.GetSingleton<WarehouseBoxCurrentBoxesCountData>().Value);
        }

        public void Dispose()
        {
            foreach (var converted in Object.FindObjectsOfType<ConvertToEntity>()) Object.Destroy(converted.gameObject);
            Object.Destroy(_prefabs);
            PlayerLoop.RunFrame(Frame);
            _world.Dispose();
        }

        // A prefab as the level's assets hold it: under an inactive holder, converted with its GameObject when instantiated.
        private GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(_prefabs.transform);
            go.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            return go;
        }

        private GoodsProxy Egg(Vector3 position)
        {
            _goods.AddGood(LevelGoods.Egg, new TransformData(position));
            return Array.Find(Object.FindObjectsOfType<GoodsProxy>(), g => g.transform.position == position);
        }

        // What PointerUpSystem leaves on a clicked entity.
        private void Click(GoodsProxy goods) => _world.EntityManager.AddComponent<PointerUpData>(goods.GameObjectEntity);

        private void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                PlayerLoop.RunFrame(Frame);
                _elapsed += Frame;
                _world.SetTime(new TimeData(_elapsed, Frame));
                foreach (var system in _systems) system.Update();
            }
        }
    }
}
