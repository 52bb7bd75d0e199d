using System;
using System.Linq;
using System.Reflection;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.Level.UI.Icons;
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
    // Selling by car and ordering by plane, played through the host. The kept test: the plane's window and systems in a
    // World, the level states bound as the level's installers bind them (under the profiles' container), a level with
    // 100 money whose eggs sell for 10 and cost 20.
    [Collection(UnityCollection.Name)]
    public class DeliveryTests : IDisposable
    {
        private readonly LevelEnv _env = new LevelEnv();

        /// <summary>
        /// Level for the kept test: 100 money, no goals, only eggs delivered by plane. An egg sells
        /// for 10 and costs 20, so ten cost 200, twice the money.
        /// </summary>
        public DeliveryTests()
        {
            var egg = new GameObject("Egg", typeof(GoodsProxy));
            // Eggs the plane spawns from this prefab are not in _env.Roots; Dispose gathers them.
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

            // The plane's state systems in their group; the arrive systems injected as LevelBuildingsInstaller does.
            _env.Systems = new ComponentSystemBase[]
            {
                _env.World.GetOrCreateSystem<ConvertToEntitySystem>(),
                Group<PlaneSystemGroup>(typeof(StateTransitionSystem), typeof(StateFlightSystem), typeof(StateArriveSystem), typeof(StateArriveAnimationEndSystem))
            };
        }

        /// <summary>
        /// Read from the container each time, so it reflects payments made since the test began.
        /// </summary>
        private int Money => _env.Container.Resolve<LevelState>().Money;

        // The car sells the warehouse's goods: its window (a click on the car) won't send it empty; loaded with a picked
        // egg it takes the egg away, and the egg's 10 is paid when the car is back from its ride.
        [Fact]
        public void CarSellsTheWarehousesGoodsAndIsPaidWhenItArrives()
        {
            using var game = new Game().NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.StartDay();
            game.Do("click CarGrade1(Clone)", "wait 1");
            // An empty car cannot be sent, so the sell button is off.
            Assert.Contains("'CarWindow/MakeSell' is not interactable now.", game.Try("press CarWindow/MakeSell"));
            game.Do("press CarWindow/Hide", "wait 1");
            game.PickUp("Egg(Clone)");

            var loaded = game.Do("click CarGrade1(Clone)", "wait 1", "press SellSlot1/Content/Regular/SellOne", "frames 2", "texts");
            Assert.Contains("LevelUi/CarWindow/Page1/SellSlot1/Content/Regular/Price: <sprite=\"font_money\" index=0>10", loaded);
            Assert.Contains("LevelUi/CarWindow/CarSlot1/Content/Count: x1", loaded);
            Assert.Contains("LevelUi/CarWindow/IncomeLabel: 10", loaded);
            var riding = game.Do("press CarWindow/MakeSell", "wait 1", "texts");
            Assert.Contains("LevelUi/TopPanel/CarDeliveryInfo/Content/MoneyText: <sprite=\"font_money\" index=0>10", riding);
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 250", riding);
            Assert.DoesNotContain("  BoxEgg(Clone)\n", game.Do("objects BoxEgg"));
            // While the car rides, a click on it opens no window.
            Assert.DoesNotContain("CarWindow", game.Do("click CarGrade1(Clone)", "wait 1", "windows"));
            // Paid only on return: 250 + 10 = 260.
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 260", game.Do("wait 13", "texts"));
        }

        // The plane orders goods: a card's order is off when the money is short; the order is paid at once and its goods
        // drop in the field when the plane arrives.
        [Fact]
        public void PlaneOrdersGoodsPaidAtOnceThatDropOnArrival()
        {
            using var game = new Game().NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.StartDay();
            game.Do("click PlaneGrade1(Clone)", "wait 1", "press GoodsSlot1/Content/Buy10", "frames 2");
            // After ten eggs are added, ten more would be over the money, so that button turns
            // off.
            Assert.Contains("'GoodsSlot1/Content/Buy10' is not interactable now.", game.Try("press GoodsSlot1/Content/Buy10"));
            var order = game.Do("press GoodsSlot1/Content/Buy1", "frames 2", "texts");
            Assert.Contains("LevelUi/PlaneWindow/PlaneSlot1/Content/Count: x10", order);
            Assert.Contains("LevelUi/PlaneWindow/PlaneSlot2/Content/Count: x1", order);
            // Ten eggs plus one at 20 each: 11 × 20 = 220.
            Assert.Contains("LevelUi/PlaneWindow/OrderPriceText: 220", order);

            var flying = game.Do("press PlaneWindow/MakeOrder", "wait 1", "texts");
            // Paid as soon as the order is made: 250 - 220 = 30.
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 30", flying);
            Assert.Contains("LevelUi/TopPanel/PlaneDeliveryInfo/Content/EtaText: 00:09", flying);
            var eggs = game.Do("wait 11", "objects Egg(Clone)").Split('\n').Count(l => l.Trim() == "Egg(Clone)");
            Assert.InRange(eggs, 11, 13); // the eleven ordered, besides any the day's duck laid
        }

        // Ten eggs cost 200 (the card's button is off for them, the window checks again when ordering).
        [Fact]
        public void PlaneOrderIsRefusedWhenMoneyIsShort()
        {
            var (window, _) = Plane();
            window.GetComponentInChildren<PlaneGoodsSlot>().Buy(1);
            window.MakeOrder();
            // Ten eggs at 20 come to 200, over the 100, so nothing may change. Money, field goods
            // and the plane's idle state are checked below.
            _env.Frames(45);

            Assert.Equal(100, Money);
            Assert.Empty(Object.FindObjectsOfType<GoodsProxy>());
            // The plane never left its idle state, so no flight was started.
            Assert.True(_env.Manager.HasComponent<PlaneIdleStateData>(_env.Singleton<PlaneSettingsData>()));
        }

        public void Dispose()
        {
            // Plane-dropped goods are not in Roots; they are added so _env.Dispose removes them
            // with the rest.
            _env.Roots.AddRange(Object.FindObjectsOfType<GoodsProxy>().Select(g => g.gameObject));
            _env.Dispose();
        }

        // The plane as the level's prefab has it: its converter, its animator proxy, converted with its GameObject.
        private T Building<T>(ScriptableConverter converter) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            _env.Roots.Add(go);
            go.AddComponent<ScriptableConverterBehaviour>().Set("_converter", converter);
            var proxy = go.AddComponent<T>();
            // The GameObject is kept and injected with the entity, so the animator proxy stays
            // usable after conversion.
            go.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            return proxy;
        }

        // The plane flying 1 s with room for two orders; its window shown with one card of goods (order buttons for 1
        // and 10) and two plane slots.
        private (PlaneDeliveryWindow, PlaneAnimatorProxy) Plane()
        {
            // One second of flight keeps the test short. Capacity 2 matches the two plane slots
            // made below.
            var plane = Building<PlaneAnimatorProxy>(ScriptableObject.CreateInstance<PlaneConverter>()
                .Set("_planeSettingsData", new PlaneSettingsData().Set("_flightTime", 1f).Set("_capacity", 2)));
            // With no parent, the window starts inactive; it becomes visible only at Show.
            var window = Ui<PlaneDeliveryWindow>("PlaneWindow", null);
            var slot = Ui<PlaneGoodsSlot>("GoodsSlot", window.transform);
            Button Order(int count)
            {
                var button = Ui<Button>("Buy" + count, slot.transform);
                Ui<TextMeshProUGUI>("Count", button.transform);
                return button;
            }

            // Buttons go in the same order as orderCounts: 1, then 10.
            slot.Set("_orderButtons", new[] { Order(1), Order(10) });
            window.Set("orderCounts", new[] { 1, 10 }).Set("_goodsSlots", new[] { slot })
                .Set("_planeSlots", new[] { Ui<PlaneDeliverySlot>("PlaneSlot1", window.transform), Ui<PlaneDeliverySlot>("PlaneSlot2", window.transform) });
            // Injected before the frame and Show, so the window has its level states when it first
            // draws.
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
                // Deactivated before its component is added, so the window starts hidden.
                go.SetActive(false);
                _env.Roots.Add(go);
            }
            var component = go.AddComponent<T>();
            // DeclaredOnly takes just T's own fields; serialized fields inherited from a base
            // class stay unset.
            foreach (var field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
            {
                // && binds tighter than ||. A field is skipped when it lacks SerializeField, or
                // when it is neither a GameObject nor a Component.
                if (field.GetCustomAttribute<SerializeField>() == null || field.FieldType != typeof(GameObject) && !field.FieldType.IsSubclassOf(typeof(Component))) continue;
                var child = new GameObject(field.Name, typeof(RectTransform));
                child.transform.SetParent(go.transform);
                // A GameObject field gets the child itself; a component field gets a new component
                // of the field's type on that child.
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
                // The World creates the system; the container only fills its injected members
                // afterwards, on the same instance.
                _env.Container.Inject(_env.World.GetExistingSystem(system));
            }
            group.SortSystemUpdateList();
            return group;
        }
    }
}
