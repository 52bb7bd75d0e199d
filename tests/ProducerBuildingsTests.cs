using System;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Common.Input;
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
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // A bakery on building slot 1 of a level with 100 money: bought through the slot's primary button (150), it bakes one
    // egg from the warehouse into a cake in 2 s; a click while it bakes adds 0.5 s and takes 40 of its 100 health, which
    // comes back 50 a second once it stops. The level's states bound as its installers bind them, the producer systems in a World.
    public class ProducerBuildingsTests : IDisposable
    {
        private readonly LevelEnv _env = new LevelEnv();

        public ProducerBuildingsTests()
        {
            var world = _env.World;
            var settings = new ProducerBuildingSettingsData().Set("_goodsCount", 1).Set("_goodsType", LevelGoods.Cake).Set("_workTime", 2f)
                .Set("_workBonusTimePerClick", 0.5f).Set("_totalHealth", 100f).Set("_healthRestorePerSecond", 50f).Set("_healthLossPerClick", 40f)
                .Set("_speedEffectModifier", 2f).Set("_speedEffectFadePerSecond", 1f);
            var bakery = _env.Prefab("Bakery");
            bakery.AddComponent<ProducerBuildingProxy>().Set("_proxyInstallers", new ScriptableProxyInstaller[]
            {
                ScriptableObject.CreateInstance<ProducerBuildingInstaller>().Set("_settings", settings)
                    .Set("_productionCost", new[] { new GoodsWithCount().Set("_goodsType", LevelGoods.Egg).Set("_goodsCount", 1) })
            });
            var site = _env.Prefab("BuildingSite");
            site.AddComponent<GameObjectEntityProxy>();
            var cake = _env.Prefab("Cake");
            cake.AddComponent<GoodsProxy>();
            var transforms = new LevelBuildingsTransformData
            {
                BuildingSlots = One(LevelBuildingSlot.BuildingSlot1, new TransformData(new Vector3(30f, 0f, 0f))),
                BuildingsProductionPoints = One(LevelBuildingSlot.BuildingSlot1, One((LevelBuildingProductionPoint)0, new TransformData(new Vector3(22f, 0f, 0f))))
            };
            var slots = EmptySlots();
            slots.SetValue(LevelBuildingSlot.BuildingSlot1, new LevelBuildingSlotConfiguration().Set("_levelBuilding1", LevelBuilding.Bakery));
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_money", 100)
                .Set("_levelGoals", new LevelGoalDescription[0]).Set("_slotsSettings", slots);

            var container = _env.BindLevel(level);
            container.BindInstance(new LevelBuildingsPrefabs().Set("_prefabs", One(LevelBuilding.Bakery, One(LevelBuildingGrade.Grade1, bakery))).Set("_buildingGrass", _env.Prefab("Grass")).Set("_buildingSite", site));
            container.BindInstance(transforms);
            container.Bind<LevelBuildingsState>().AsSingle();
            container.BindInstance(new LevelBuildingsPrices().Set("_prices", One(LevelBuilding.Bakery, One(LevelBuildingGrade.Grade1, 150))));
            container.BindInstance(new BuyBuildingIcons().Set("_icons", One(LevelBuilding.Bakery, new ButtonSprites())));
            container.BindInstance(new LevelGoodsPrefabs().Set("_prefabs", One(LevelGoods.Cake, cake)));
            container.Bind<LevelGoodsState>().AsSingle();

            var group = world.GetOrCreateSystem<ProducerBuildingSystemGroup>();
            foreach (var type in new[] { typeof(StateTransitionSystem), typeof(StateSystemIdle), typeof(StateSystemWork), typeof(SpeedWorkSystem), typeof(SpeedEffectSystem), typeof(HealthSystem) })
                group.AddSystemToUpdateList(world.GetOrCreateSystem(type));
            group.SortSystemUpdateList();
            container.Inject(world.GetOrCreateSystem<StateSystemWork>());
            _env.Systems = new ComponentSystemBase[] { world.GetOrCreateSystem<ConvertToEntitySystem>(), group, world.GetOrCreateSystem<PointerUpCleanupSystem>() };
            container.Resolve<LevelBuildingsState>(); // NonLazy in LevelInstaller: the slot's grass and site are placed at the start.
        }

        private LevelState Level => _env.Container.Resolve<LevelState>();
        private LevelBuildingsState Buildings => _env.Container.Resolve<LevelBuildingsState>();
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
            _env.Container.Inject(button);
            slot.SetActive(true);
            _env.Frames(30);

            // The empty slot offers the bakery at its grade-1 price; with 100 money it is refused.
            Assert.Equal("150", primary.GetComponentInChildren<TextMeshProUGUI>().text);
            Assert.False(button.Button.interactable);
            button.Press();
            Assert.Equal(LevelBuilding.None, Buildings.LevelBuildings[(int)LevelBuildingSlot.BuildingSlot1]);
            Level.AddMoney(100);
            _env.Frames(1);
            Assert.True(button.Button.interactable);
            button.Press();
            Assert.Equal(50, Level.Money);
            Assert.Equal(LevelBuilding.Bakery, Buildings.LevelBuildings[(int)LevelBuildingSlot.BuildingSlot1]);
            _env.Frames(2);

            // Clicked with no eggs in the warehouse, it waits and asks to show what it needs.
            Click(Bakery);
            Assert.True(_env.Manager.HasComponent<ProducerBuildingShowHelp>(Bakery));
            Assert.False(_env.Manager.HasComponent<ProducerBuildingWorkStateData>(Bakery));

            // With an egg it takes it, works its time and drops a cake at the slot's production point.
            var box = EggBox();
            Click(Bakery);
            _env.Frames(1);
            Assert.True(box == null);
            Assert.True(_env.Manager.HasComponent<ProducerBuildingWorkStateData>(Bakery));
            _env.Frames(50);
            Assert.Empty(Object.FindObjectsOfType<GoodsProxy>());
            _env.Frames(15);
            var dropped = Assert.Single(Object.FindObjectsOfType<GoodsProxy>());
            Assert.Equal(new Vector3(22f, 0f, 0f), dropped.transform.position);
            Assert.Equal(LevelGoods.Cake, _env.Manager.GetComponentData<GoodsTypeData>(dropped.GameObjectEntity).Value);
            Assert.True(_env.Manager.HasComponent<ProducerBuildingIdleStateData>(Bakery));
        }

        [Fact]
        public void ClicksWhileWorkingBreakItUntilItsHealthIsBack()
        {
            _env.Frames(1);
            Buildings.SpawnBuilding(LevelBuildingSlot.BuildingSlot1, LevelBuilding.Bakery, LevelBuildingGrade.Grade1);
            _env.Frames(2);
            EggBox(2);
            Click(Bakery);
            _env.Frames(1);
            Click(Bakery);
            Click(Bakery);
            Assert.Equal(20f, _env.Manager.GetComponentData<ProducerBuildingHealthData>(Bakery).CurrentHealth);
            Assert.False(_env.Manager.HasComponent<ProducerBuildingBroken>(Bakery));

            // The third click breaks it: the cake drops at once and a broken bakery takes no more eggs.
            Click(Bakery);
            Assert.True(_env.Manager.HasComponent<ProducerBuildingBroken>(Bakery));
            Assert.Single(Object.FindObjectsOfType<GoodsProxy>());
            _env.Frames(2);
            Click(Bakery);
            _env.Frames(1);
            Assert.False(_env.Manager.HasComponent<ProducerBuildingWorkStateData>(Bakery));

            // Its health comes back from -20 in 2.4 s; then it works again.
            _env.Frames(60);
            Assert.True(_env.Manager.HasComponent<ProducerBuildingBroken>(Bakery));
            _env.Frames(20);
            Assert.False(_env.Manager.HasComponent<ProducerBuildingBroken>(Bakery));
            Assert.Equal(100f, _env.Manager.GetComponentData<ProducerBuildingHealthData>(Bakery).CurrentHealth);
            Click(Bakery);
            _env.Frames(1);
            Assert.True(_env.Manager.HasComponent<ProducerBuildingWorkStateData>(Bakery));
        }

        public void Dispose()
        {
            foreach (var slot in Object.FindObjectsOfType<ProducerBuildingUiSlot>()) _env.Roots.Add(slot.gameObject);
            _env.Dispose();
        }

        // A warehouse box of eggs as WarehouseBoxConverter makes it.
        private GameObject EggBox(int count = 1)
        {
            var box = new GameObject("BoxEgg");
            box.AddComponent<ScriptableConverterBehaviour>().Set("_converter", ScriptableObject.CreateInstance<WarehouseBoxConverter>()
                .Set("_settings", new WarehouseBoxSettingsData().Set("_capacity", 10).Set("_goodsType", LevelWarehouseBox.Egg).Set("_slotsCount", 1)));
            box.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            _env.Frames(1);
            var entity = _env.Singleton<WarehouseBoxSettingsData>();
            _env.Manager.SetComponentData(entity, new WarehouseBoxCurrentBoxesCountData { Value = count });
            return box;
        }

        // What PointerUpSystem leaves on a clicked entity, then the frame that handles it.
        private void Click(Entity entity)
        {
            _env.Manager.AddComponent<PointerUpData>(entity);
            _env.Frames(1);
        }
    }
}
