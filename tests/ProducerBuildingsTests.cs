using System;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using GameOn.EnumedArray;
using TMPro;
using Unity.Core;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // A bakery on building slot 1 of a level with 100 money: bought through the slot's primary button (150), it bakes one
    // egg from the warehouse into a cake in 2 s; a click while it bakes adds 0.5 s and takes 40 of its 100 health, which
    // comes back 50 a second once it stops. The level's states bound as its installers bind them, the producer systems in a World.
    public class ProducerBuildingsTests : IDisposable
    {
        private const float Frame = 1f / 30f;
        private readonly World _world = new World("Level");
        private readonly GameObject _prefabs = new GameObject("Prefabs");
        private readonly ProfilesEnv _profiles = new ProfilesEnv();
        private readonly DiContainer _container;
        private readonly ComponentSystemBase[] _systems;
        private double _elapsed;

        public ProducerBuildingsTests()
        {
            World.DefaultGameObjectInjectionWorld = _world;
            _container = new DiContainer(_profiles.Container);
            _prefabs.SetActive(false);

            var settings = new ProducerBuildingSettingsData().Set("_goodsCount", 1).Set("_goodsType", LevelGoods.Cake).Set("_workTime", 2f)
                .Set("_workBonusTimePerClick", 0.5f).Set("_totalHealth", 100f).Set("_healthRestorePerSecond", 50f).Set("_healthLossPerClick", 40f)
                .Set("_speedEffectModifier", 2f).Set("_speedEffectFadePerSecond", 1f);
            var bakery = Prefab("Bakery");
            bakery.AddComponent<ProducerBuildingProxy>().Set("_proxyInstallers", new ScriptableProxyInstaller[]
            {
                ScriptableObject.CreateInstance<ProducerBuildingInstaller>().Set("_settings", settings)
                    .Set("_productionCost", new[] { new GoodsWithCount().Set("_goodsType", LevelGoods.Egg).Set("_goodsCount", 1) })
            });
            var site = Prefab("BuildingSite");
            site.AddComponent<GameObjectEntityProxy>();
            var cake = Prefab("Cake");
            cake.AddComponent<GoodsProxy>();
            var transforms = new LevelBuildingsTransformData
            {
                BuildingSlots = One(LevelBuildingSlot.BuildingSlot1, new TransformData(new Vector3(30f, 0f, 0f))),
                BuildingsProductionPoints = One(LevelBuildingSlot.BuildingSlot1, One((LevelBuildingProductionPoint)0, new TransformData(new Vector3(22f, 0f, 0f))))
            };
            var slots = new EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot>();
            foreach (LevelBuildingSlot slot in Enum.GetValues(typeof(LevelBuildingSlot))) slots.SetValue(slot, new LevelBuildingSlotConfiguration());
            slots.SetValue(LevelBuildingSlot.BuildingSlot1, new LevelBuildingSlotConfiguration().Set("_levelBuilding1", LevelBuilding.Bakery));
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_money", 100)
                .Set("_levelGoals", new LevelGoalDescription[0]).Set("_slotsSettings", slots);

            _container.BindInstance(_world);
            _container.Bind<ILevelDescription>().FromInstance(level);
            _container.Bind<AchievementsTracker>().AsSingle();
            _container.BindInterfacesAndSelfTo<LevelState>().AsSingle();
            _container.BindInstance(new LevelBuildingsPrefabs().Set("_prefabs", One(LevelBuilding.Bakery, One(LevelBuildingGrade.Grade1, bakery))).Set("_buildingGrass", Prefab("Grass")).Set("_buildingSite", site));
            _container.BindInstance(transforms);
            _container.Bind<LevelBuildingsState>().AsSingle();
            _container.BindInstance(new LevelBuildingsPrices().Set("_prices", One(LevelBuilding.Bakery, One(LevelBuildingGrade.Grade1, 150))));
            _container.BindInstance(new BuyBuildingIcons().Set("_icons", One(LevelBuilding.Bakery, new ButtonSprites())));
            _container.BindInstance(new LevelGoodsPrefabs().Set("_prefabs", One(LevelGoods.Cake, cake)));
            _container.Bind<LevelGoodsState>().AsSingle();

            var group = _world.GetOrCreateSystem<ProducerBuildingSystemGroup>();
            foreach (var type in new[] { typeof(StateTransitionSystem), typeof(StateSystemIdle), typeof(StateSystemWork), typeof(SpeedWorkSystem), typeof(SpeedEffectSystem), typeof(HealthSystem) })
                group.AddSystemToUpdateList(_world.GetOrCreateSystem(type));
            group.SortSystemUpdateList();
            _container.Inject(_world.GetOrCreateSystem<StateSystemWork>());
            _systems = new ComponentSystemBase[] { _world.GetOrCreateSystem<ConvertToEntitySystem>(), group, _world.GetOrCreateSystem<PointerUpCleanupSystem>() };
            _container.Resolve<LevelBuildingsState>(); // NonLazy in LevelInstaller: the slot's grass and site are placed at the start.
        }

        private LevelState Level => _container.Resolve<LevelState>();
        private LevelBuildingsState Buildings => _container.Resolve<LevelBuildingsState>();
        private Entity Bakery => Buildings.LevelBuildingsGameObjects[(int)LevelBuildingSlot.BuildingSlot1].GameObjectEntity;

        [Fact]
        public void BoughtBakeryBakesAnEggFromTheWarehouseIntoACake()
        {
            var slot = new GameObject("BuildingSlot1");
            slot.SetActive(false);
            slot.AddComponent<ProducerBuildingUiSlot>().Set("_buildingSlotIndex", LevelBuildingSlot.BuildingSlot1);
            var primary = new GameObject("Primary", typeof(Image), typeof(Button));
            primary.transform.SetParent(slot.transform);
            new GameObject("Price", typeof(TextMeshProUGUI)).transform.SetParent(primary.transform);
            var button = primary.AddComponent<ProducerBuildingButton>();
            _container.Inject(button);
            slot.SetActive(true);
            Frames(30);

            // The empty slot offers the bakery at its grade-1 price; with 100 money it is refused.
            Assert.Equal("150", primary.GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.False(button.Button.interactable);
            button.Press();
            Assert.Equal(LevelBuilding.None, Buildings.LevelBuildings[(int)LevelBuildingSlot.BuildingSlot1]);
            Level.AddMoney(100);
            Frames(1);
            Assert.True(button.Button.interactable);
            button.Press();
            Assert.Equal(50, Level.Money);
            Assert.Equal(LevelBuilding.Bakery, Buildings.LevelBuildings[(int)LevelBuildingSlot.BuildingSlot1]);
            Frames(2);

            // Clicked with no eggs in the warehouse, it waits and asks to show what it needs.
            Click(Bakery);
            Assert.True(_world.EntityManager.HasComponent<ProducerBuildingShowHelp>(Bakery));
            Assert.False(_world.EntityManager.HasComponent<ProducerBuildingWorkStateData>(Bakery));

            // With an egg it takes it, works its time and drops a cake at the slot's production point.
            var box = EggBox();
            Click(Bakery);
            Frames(1);
            Assert.True(box == null);
            Assert.True(_world.EntityManager.HasComponent<ProducerBuildingWorkStateData>(Bakery));
            Frames(50);
            Assert.Empty(Object.FindObjectsOfType<GoodsProxy>());
            Frames(15);
            var dropped = Assert.Single(Object.FindObjectsOfType<GoodsProxy>());
            Assert.Equal(new Vector3(22f, 0f, 0f), dropped.transform.position);
            Assert.Equal(LevelGoods.Cake, _world.EntityManager.GetComponentData<GoodsTypeData>(dropped.GameObjectEntity).Value);
            Assert.True(_world.EntityManager.HasComponent<ProducerBuildingIdleStateData>(Bakery));
        }

        [Fact]
        public void ClicksWhileWorkingBreakItUntilItsHealthIsBack()
        {
            Frames(1);
            Buildings.SpawnBuilding(LevelBuildingSlot.BuildingSlot1, LevelBuilding.Bakery, LevelBuildingGrade.Grade1);
            Frames(2);
            EggBox(2);
            Click(Bakery);
            Frames(1);
            Click(Bakery);
            Click(Bakery);
            Assert.Equal(20f, _world.EntityManager.GetComponentData<ProducerBuildingHealthData>(Bakery).CurrentHealth);
            Assert.False(_world.EntityManager.HasComponent<ProducerBuildingBroken>(Bakery));

            // The third click breaks it: the cake drops at once and a broken bakery takes no more eggs.
            Click(Bakery);
            Assert.True(_world.EntityManager.HasComponent<ProducerBuildingBroken>(Bakery));
            Assert.Single(Object.FindObjectsOfType<GoodsProxy>());
            Frames(2);
            Click(Bakery);
            Frames(1);
            Assert.False(_world.EntityManager.HasComponent<ProducerBuildingWorkStateData>(Bakery));

            // Its health comes back from -20 in 2.4 s; then it works again.
            Frames(60);
            Assert.True(_world.EntityManager.HasComponent<ProducerBuildingBroken>(Bakery));
            Frames(20);
            Assert.False(_world.EntityManager.HasComponent<ProducerBuildingBroken>(Bakery));
            Assert.Equal(100f, _world.EntityManager.GetComponentData<ProducerBuildingHealthData>(Bakery).CurrentHealth);
            Click(Bakery);
            Frames(1);
            Assert.True(_world.EntityManager.HasComponent<ProducerBuildingWorkStateData>(Bakery));
        }

        public void Dispose()
        {
            foreach (var converted in Object.FindObjectsOfType<ConvertToEntity>()) Object.Destroy(converted.gameObject);
            foreach (var slot in Object.FindObjectsOfType<ProducerBuildingUiSlot>()) Object.Destroy(slot.gameObject);
            Object.Destroy(_prefabs);
            PlayerLoop.RunFrame(Frame);
            _world.Dispose();
            _profiles.Dispose();
        }

        private static EnumedArray<T, TEnum> One<T, TEnum>(TEnum key, T value) where TEnum : struct, Enum
        {
            var array = new EnumedArray<T, TEnum>();
            array.SetValue(key, value);
            return array;
        }

        private GameObject Prefab(string name)
        {
            var go = new GameObject(name);
            go.transform.SetParent(_prefabs.transform);
            go.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            return go;
        }

        // A warehouse box of eggs as WarehouseBoxConverter makes it.
        private GameObject EggBox(int count = 1)
        {
            var box = new GameObject("BoxEgg");
            box.AddComponent<ScriptableConverterBehaviour>().Set("_converter", ScriptableObject.CreateInstance<WarehouseBoxConverter>()
                .Set("_settings", new WarehouseBoxSettingsData().Set("_capacity", 10).Set("_goodsType", LevelWarehouseBox.Egg).Set("_slotsCount", 1)));
            box.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            Frames(1);
            var entity = _world.EntityManager.CreateEntityQuery(ComponentType.ReadOnly<WarehouseBoxSettingsData>()).GetSingletonEntity();
            _world.EntityManager.SetComponentData(entity, new WarehouseBoxCurrentBoxesCountData { Value = count });
            return box;
        }

        // What PointerUpSystem leaves on a clicked entity, then the frame that handles it.
        private void Click(Entity entity)
        {
            _world.EntityManager.AddComponent<PointerUpData>(entity);
            Frames(1);
        }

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
