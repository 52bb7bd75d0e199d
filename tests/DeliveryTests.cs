using System;
using System.Linq;
using System.Reflection;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.LevelUI.Delivery.Car;
using FarmFrenzy.LevelUI.Delivery.Plane;
using GameOn.EnumedArray;
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // Selling by car and ordering by plane: the delivery windows and the car's and plane's systems in a World, the level
    // states bound as the level's installers bind them (under the profiles' container), a level with 100 money whose
    // eggs sell for 10 and cost 20.
    public class DeliveryTests : IDisposable
    {
        private readonly LevelEnv _env = new LevelEnv();

        public DeliveryTests()
        {
            var egg = new GameObject("Egg", typeof(GoodsProxy));
            egg.transform.SetParent(_env.Prefabs);
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_money", 100)
                .Set("_levelGoals", new LevelGoalDescription[0]).Set("_planeDeliveryGoods", new[] { LevelGoods.Egg });

            var container = _env.BindLevel(level);
            container.BindInstance(new LevelGoodsPrefabs().Set("_prefabs", One(LevelGoods.Egg, egg)));
            container.Bind<LevelGoodsState>().AsSingle();
            container.BindInstance(new LevelWarehouseBoxesPrices().Set("_prices", One(LevelWarehouseBox.Egg, new LevelStorePriceVariants { SellPrice = 10, BuyPrice = 20 })));
            container.BindInstance(new LevelAnimalsPrices());
            container.BindInstance(new DeliveryIcons().Set("_warehouseBoxCardIcons", new EnumedArray<Sprite, LevelWarehouseBox>())
                .Set("_warehouseBoxSlotIcons", new EnumedArray<Sprite, LevelWarehouseBox>()));

            // The car's and plane's state systems in their groups; the arrive systems injected as LevelBuildingsInstaller does.
            _env.Systems = new ComponentSystemBase[]
            {
                _env.World.GetOrCreateSystem<ConvertToEntitySystem>(),
                Group<CarSystemGroup>(typeof(Level.Buildings.Car.StateTransitionSystem), typeof(StateRideSystem), typeof(Level.Buildings.Car.StateArriveSystem)),
                Group<PlaneSystemGroup>(typeof(Level.Buildings.Plane.StateTransitionSystem), typeof(StateFlightSystem),
                    typeof(Level.Buildings.Plane.StateArriveSystem), typeof(StateArriveAnimationEndSystem))
            };
        }

        private int Money => _env.Container.Resolve<LevelState>().Money;

        [Fact]
        public void CarTakesTheSoldGoodsAndPaysThemWhenItsArriveAnimationEnds()
        {
            var car = Building<CarAnimatorProxy>(ScriptableObject.CreateInstance<CarConverter>()
                .Set("_carSettingsData", new CarSettingsData().Set("_rideTime", 1f).Set("_capacity", 2)));
            var box = _env.Manager.CreateEntity();
            _env.Manager.AddComponentData(box, new WarehouseBoxSettingsData().Set("_capacity", 10).Set("_goodsType", LevelWarehouseBox.Egg));
            _env.Manager.AddComponentData(box, new WarehouseBoxCurrentBoxesCountData { Value = 3 });
            var window = Ui<CarDeliveryWindow>("CarWindow", null);
            var page = new GameObject("Page1", typeof(RectTransform));
            page.transform.SetParent(window.transform);
            window.Set("_sellSlotsPages", new[] { page }).Set("_sellSlots", new[] { Ui<CarSellSlot>("SellSlot", page.transform) })
                .Set("_carSlots", new[] { Ui<CarDeliverySlot>("CarSlot1", window.transform), Ui<CarDeliverySlot>("CarSlot2", window.transform) });
            _env.Container.InjectGameObject(window.gameObject);
            _env.Frames(1);

            window.Show();
            window.GetComponentInChildren<CarSellSlot>().SellOne();
            window.GetComponentInChildren<CarSellSlot>().SellOne();
            window.MakeSell();
            Assert.Equal(1, _env.Manager.GetComponentData<WarehouseBoxCurrentBoxesCountData>(box).Value);
            _env.Frames(45);
            Assert.Equal(100, Money);

            car.ArriveAnimationComplete();
            _env.Frames(3);
            Assert.Equal(120, Money);
            var entity = _env.Singleton<CarSettingsData>();
            Assert.True(_env.Manager.HasComponent<CarIdleStateData>(entity));
            Assert.False(_env.Manager.HasComponent<CarRideMoneyData>(entity));
        }

        [Fact]
        public void PlaneOrderIsPaidAndItsGoodsDropOnArrival()
        {
            var (window, plane) = Plane();
            window.GetComponentInChildren<PlaneGoodsSlot>().Buy(0);
            window.GetComponentInChildren<PlaneGoodsSlot>().Buy(0);
            window.MakeOrder();
            Assert.Equal(60, Money);
            Assert.Empty(Object.FindObjectsOfType<GoodsProxy>());

            _env.Frames(45);
            Assert.Equal(2, Object.FindObjectsOfType<GoodsProxy>().Length);
            plane.ArriveAnimationComplete();
            _env.Frames(3);
            Assert.True(_env.Manager.HasComponent<PlaneIdleStateData>(_env.Singleton<PlaneSettingsData>()));
        }

        // Ten eggs cost 200 (the card's button is off for them, the window checks again when ordering).
        [Fact]
        public void PlaneOrderIsRefusedWhenMoneyIsShort()
        {
            var (window, _) = Plane();
            window.GetComponentInChildren<PlaneGoodsSlot>().Buy(1);
            window.MakeOrder();
            _env.Frames(45);

            Assert.Equal(100, Money);
            Assert.Empty(Object.FindObjectsOfType<GoodsProxy>());
            Assert.True(_env.Manager.HasComponent<PlaneIdleStateData>(_env.Singleton<PlaneSettingsData>()));
        }

        public void Dispose()
        {
            _env.Roots.AddRange(Object.FindObjectsOfType<GoodsProxy>().Select(g => g.gameObject));
            _env.Dispose();
        }

        // The car or plane as the level's prefab has it: its converter, its animator proxy, converted with its GameObject.
        private T Building<T>(ScriptableConverter converter) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            _env.Roots.Add(go);
            go.AddComponent<ScriptableConverterBehaviour>().Set("_converter", converter);
            var proxy = go.AddComponent<T>();
            go.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            return proxy;
        }

        // The plane flying 1 s with room for two orders; its window shown with one card of goods (order buttons for 1
        // and 10) and two plane slots.
        private (PlaneDeliveryWindow, PlaneAnimatorProxy) Plane()
        {
            var plane = Building<PlaneAnimatorProxy>(ScriptableObject.CreateInstance<PlaneConverter>()
                .Set("_planeSettingsData", new PlaneSettingsData().Set("_flightTime", 1f).Set("_capacity", 2)));
            var window = Ui<PlaneDeliveryWindow>("PlaneWindow", null);
            var slot = Ui<PlaneGoodsSlot>("GoodsSlot", window.transform);
            Button Order(int count)
            {
                var button = Ui<Button>("Buy" + count, slot.transform);
                Ui<TextMeshProUGUI>("Count", button.transform);
                return button;
            }

            slot.Set("_orderButtons", new[] { Order(1), Order(10) });
            window.Set("orderCounts", new[] { 1, 10 }).Set("_goodsSlots", new[] { slot })
                .Set("_planeSlots", new[] { Ui<PlaneDeliverySlot>("PlaneSlot1", window.transform), Ui<PlaneDeliverySlot>("PlaneSlot2", window.transform) });
            _env.Container.InjectGameObject(window.gameObject);
            _env.Frames(1);
            window.Show();
            return (window, plane);
        }

        // A UI object whose own serialized object and component fields are children of it, as the scene holds them;
        // a window (no parent) starts hidden.
        private T Ui<T>(string name, Transform parent) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent);
            else
            {
                go.SetActive(false);
                _env.Roots.Add(go);
            }
            var component = go.AddComponent<T>();
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                if (field.GetCustomAttribute<SerializeField>() == null || field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))) continue;
                var child = new GameObject(field.Name, typeof(RectTransform));
                child.transform.SetParent(go.transform);
                field.SetValue(component, field.FieldType == typeof(GameObject) ? child : child.AddComponent(field.FieldType));
            }
            return component;
        }

        private ComponentSystemGroup Group<T>(params Type[] systems) where T : ComponentSystemGroup
        {
            var group = _env.World.GetOrCreateSystem<T>();
            foreach (var system in systems)
            {
                group.AddSystemToUpdateList(_env.World.GetOrCreateSystem(system));
                _env.Container.Inject(_env.World.GetExistingSystem(system));
            }
            group.SortSystemUpdateList();
            return group;
        }
    }
}
