// The level side of the project context: the FX, prices, animals, buildings, goods, disasters, UI icons and weather
// installers with their settings and prefabs (see LevelPrefabs), in their plainest working form.
using System;
using System.Collections.Generic;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.FX;
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Animals.Farm.Cat;
using FarmFrenzy.Level.Animals.Farm.Dog;
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.Level.Disasters;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.Level.Weather;
using FarmFrenzy.Level.Weather.Rain;
using GameOn.EnumedArray;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Builds the level installers and all the settings data inside them from fixed numbers, taking
    /// the prefabs from LevelPrefabs.
    /// </summary>
    public static class LevelAssets
    {
        // Where the buildings stand around the field (radius 20 about the origin, FieldUtils), the warehouse where
        // GoodsTranslationSystem sends the goods.
        private static readonly Vector3[] SlotPositions =
        {
            new Vector3(0f, -2f, 0f), new Vector3(-30f, 0f, 26f), new Vector3(-36f, 0f, -28f), new Vector3(36f, 0f, -30f),
            new Vector3(-42f, 0f, 0f), new Vector3(36f, 0f, 18f), new Vector3(36f, 0f, 0f), new Vector3(36f, 0f, -14f),
            new Vector3(-12f, 0f, 30f), new Vector3(6f, 0f, 30f), new Vector3(24f, 0f, 30f)
        };

        // The field's scale: it covers the random field points (FieldUtils) and the goods dropped next to them.
        private static readonly Vector3 FieldSize = new Vector3(64f, 1f, 48f);

        // Warehouse room (box slots) by grade.
        private static readonly int[] WarehouseSlots = { 6, 9, 12, 15, 18 };

        /// <summary>
        /// Cached so the FxInstaller the meta map installs alone and the one inside Installers are
        /// the same asset.
        /// </summary>
        private static FxInstaller _fxInstaller;
        /// <summary>
        /// Filled on the first call to Installers and returned unchanged on every later call.
        /// </summary>
        private static ScriptableObjectInstaller[] _installers;

        // Built once, as assets load once; each level scene's context installs them.
        public static IEnumerable<ScriptableObjectInstaller> Installers() =>
            _installers ??= new ScriptableObjectInstaller[] { FxInstaller(), Prices(), Animals(), Buildings(), Goods(), Disasters(), UiIcons(), Weather() };

        // The FX are spawned on the meta map too (coins, achievements), so its context can install this one alone.
        public static FxInstaller FxInstaller() => _fxInstaller ??= Build.Asset<FxInstaller>()
            .Set("_fxPrefabs", Build.New<FxPrefabs>("_prefabs", Build.Enumed<GameObject, FxType>(LevelPrefabs.Fx)));

        /// <summary>
        /// Animals sell for half their buy price; building prices double per grade by shifting the
        /// base left by the grade's value, so a Bakery at value 2 costs 150 &lt;&lt; 2 = 600; boxes
        /// buy for twice their sell price, except the Bear box, whose buy price is 0.
        /// </summary>
        private static LevelPricesInstaller Prices() => Build.Asset<LevelPricesInstaller>()
            .Set("_levelAnimalsPrices", Build.New<LevelAnimalsPrices>("_animalPrices", Build.Enumed<LevelStorePriceVariants, LevelAnimal>(animal =>
            {
                // Any animal not listed costs 200; integer halving gives the sell price, so a Cat
                // bought for 150 sells for 75.
                var buy = animal switch
                {
                    LevelAnimal.Duck => 100, LevelAnimal.Pig => 250, LevelAnimal.Cow => 500, LevelAnimal.Horse => 1000,
                    LevelAnimal.Foal => 500, LevelAnimal.Cat => 150, _ => 200
                };
                // The buy price is set first and the sell price is derived from it, so the two
                // always stay in a two to one ratio, rounded down.
                return new LevelStorePriceVariants { BuyPrice = buy, SellPrice = buy / 2 };
            })))
            .Set("_levelBuildingsPrices", Build.New<LevelBuildingsPrices>("_prices", Build.Enumed<EnumedArray<int, LevelBuildingGrade>, LevelBuilding>(building =>
                Build.Enumed<int, LevelBuildingGrade>(grade => BuildingPrice(building) << (int)grade))))
            .Set("_levelWarehouseBoxesPrices", Build.New<LevelWarehouseBoxesPrices>("_prices", Build.Enumed<LevelStorePriceVariants, LevelWarehouseBox>(box =>
                new LevelStorePriceVariants { SellPrice = BoxSellPrice(box), BuyPrice = box == LevelWarehouseBox.Bear ? 0 : BoxSellPrice(box) * 2 })));

        // Grade 1 price; each grade costs twice the one before. The standing buildings are only ever upgraded.
        private static int BuildingPrice(LevelBuilding building) => building switch
        {
            LevelBuilding.WaterPump => 50, LevelBuilding.Warehouse => 75, LevelBuilding.Car => 75, LevelBuilding.Plane => 75,
            LevelBuilding.Bakery => 150, LevelBuilding.Confectionary => 250, LevelBuilding.Kitchen => 200,
            LevelBuilding.BurgerJoint => 350, LevelBuilding.Separator => 200, LevelBuilding.CurdCottage => 250,
            LevelBuilding.CheeseFactory => 300, LevelBuilding.Pizzeria => 400, _ => 0
        };

        /// <summary>
        /// Any box not listed sells for 60 and so buys for 120.
        /// </summary>
        private static int BoxSellPrice(LevelWarehouseBox box) => box switch
        {
            LevelWarehouseBox.Egg => 10, LevelWarehouseBox.Bacon => 20, LevelWarehouseBox.Milk => 30, LevelWarehouseBox.Tomatoes => 20,
            LevelWarehouseBox.Cake => 50, LevelWarehouseBox.Cream => 50, LevelWarehouseBox.Leaven => 40, LevelWarehouseBox.Buns => 40,
            LevelWarehouseBox.Pizza => 200, LevelWarehouseBox.Bear => 250, LevelWarehouseBox.Burger => 100, LevelWarehouseBox.Cheese => 100,
            _ => 60
        };

        // Animals: producing ones (the horse has foals, a foal grows into a horse), the cat and the dog.
        private static LevelAnimalsInstaller Animals()
        {
            // Every animal shares this one movement setting: base and slow speed 3, fast speed 6.
            var movement = Movement(3f, 3f, 6f);
            // Horse and foal point at each other: a horse makes a Foal and stays, while a foal
            // makes a Horse with Disappear set. The duck produces after 0 cycles, pig and cow
            // after 1, horse and foal after 2. Any animal outside the listed ones gets the dog
            // converter.
            var prefabs = Build.Enumed<GameObject, LevelAnimal>(animal => animal switch
            {
                LevelAnimal.Duck => LevelPrefabs.ProducingAnimal(animal, movement, Producing(LevelGoods.Egg, 0), null),
                LevelAnimal.Pig => LevelPrefabs.ProducingAnimal(animal, movement, Producing(LevelGoods.Bacon, 1), null),
                LevelAnimal.Cow => LevelPrefabs.ProducingAnimal(animal, movement, Producing(LevelGoods.Milk, 1), null),
                LevelAnimal.Horse => LevelPrefabs.ProducingAnimal(animal, movement, Producing(LevelGoods.Milk, 2),
                    new AnimalProducingAnimalSettingsData { Animal = LevelAnimal.Foal, Disappear = false }),
                LevelAnimal.Foal => LevelPrefabs.ProducingAnimal(animal, movement, Producing(LevelGoods.Milk, 2),
                    new AnimalProducingAnimalSettingsData { Animal = LevelAnimal.Horse, Disappear = true }),
                LevelAnimal.Cat => LevelPrefabs.HelperAnimal(animal, movement, Build.Asset<CatConverter>()),
                _ => LevelPrefabs.HelperAnimal(animal, movement, Build.Asset<DogConverter>())
            });
            return Build.Asset<LevelAnimalsInstaller>().Set("_levelAnimalsPrefabs", Build.New<LevelAnimalsPrefabs>("_prefabs", prefabs));
        }

        /// <summary>
        /// The three speeds are taken in the order base, slow, fast.
        /// </summary>
        private static AnimalMovementSettingsData Movement(float baseSpeed, float slow, float fast) =>
            Build.New<AnimalMovementSettingsData>("_baseSpeed", baseSpeed, "_slowSpeed", slow, "_fastSpeed", fast);

        // Full health lasts 14 s to low health (then the animal looks for grass) and 20 s to death.
        private static ProducingAnimalSettingsData Producing(LevelGoods goods, int cycles) => Build.New<ProducingAnimalSettingsData>(
            "_idleTime", 2f, "_healthLossPerSecond", 5f, "_lowHealth", 30f, "_totalHealth", 100f, "_eatPerSecond", 25f,
            "_cyclesBeforeProduce", cycles, "_producedGoods", goods, "_frozenClicks", 5);

        /// <summary>
        /// Every building gets a prefab for each grade from BuildingPrefab; warehouse boxes hold 10
        /// goods in one slot, while the Bear box holds 1 in two slots.
        /// </summary>
        private static LevelBuildingsInstaller Buildings()
        {
            // The outer array is indexed by building, the inner by grade, so a building without a
            // prefab still has a row of null entries.
            var prefabs = Build.Enumed<EnumedArray<GameObject, LevelBuildingGrade>, LevelBuilding>(building =>
                Build.Enumed<GameObject, LevelBuildingGrade>(grade => BuildingPrefab(building, grade)));
            return Build.Asset<LevelBuildingsInstaller>()
                .Set("_levelBuildingsPrefabs", Build.New<LevelBuildingsPrefabs>("_prefabs", prefabs,
                    "_buildingGrass", LevelPrefabs.BuildingGrass(), "_buildingSite", LevelPrefabs.BuildingSite()))
                .Set("_levelBuildingsTransformData", TransformData())
                .Set("_levelGrassPrefabs", Build.New<LevelGrassPrefabs>("_grassPrefabs", new[] { LevelPrefabs.Grass("Grass1"), LevelPrefabs.Grass("Grass2") }))
                .Set("_levelWarehouseBoxesPrefabs", Build.New<LevelWarehouseBoxesPrefabs>("_boxesPrefabs",
                    Build.Enumed<GameObject, LevelWarehouseBox>(box => LevelPrefabs.WarehouseBox(box, Build.New<WarehouseBoxSettingsData>(
                        "_capacity", box == LevelWarehouseBox.Bear ? 1 : 10, "_goodsType", box, "_slotsCount", box == LevelWarehouseBox.Bear ? 2 : 1)))));
        }

        /// <summary>
        /// g is the grade's int value and feeds each per-grade formula below; buildings without a
        /// branch of their own fall through to the producer recipe.
        /// </summary>
        private static GameObject BuildingPrefab(LevelBuilding building, LevelBuildingGrade grade)
        {
            var g = (int)grade;
            switch (building)
            {
                case LevelBuilding.GrassField:
                    // The grass field is identical at every grade: 3 grass per click, placed
                    // within radius 3.
                    return LevelPrefabs.GrassField(Build.New<GrassFieldData>("_grassCountPerClick", 3, "_grassPositionRadius", 3f));
                case LevelBuilding.WaterPump:
                    // Grade5 becomes the rain pump with its own rain settings; lower grades work
                    // faster and hold more, e.g. g = 2 gives 4 - 1 = 3 s and 12 + 8 = 20 units,
                    // with a price of 20 at every grade.
                    return grade == LevelBuildingGrade.Grade5
                        ? LevelPrefabs.RainPump(grade, Rain())
                        : LevelPrefabs.WaterPump(grade, Build.New<WaterPumpSettingsData>("_workTime", 4f - 0.5f * g, "_capacity", 12 + 4 * g, "_price", 20));
                case LevelBuilding.Warehouse:
                    // The grade's value indexes WarehouseSlots, so values 0 to 4 give 6 to 18 box
                    // slots.
                    return LevelPrefabs.Warehouse(grade, WarehouseSlots[g]);
                case LevelBuilding.Car:
                    // Car and plane share one formula: value g gives 10 - g seconds and room for 2
                    // + g, e.g. 7 s and 5 at g = 3.
                    return LevelPrefabs.Car(grade, Build.New<CarSettingsData>("_rideTime", 10f - g, "_capacity", 2 + g));
                case LevelBuilding.Plane:
                    return LevelPrefabs.Plane(grade, Build.New<PlaneSettingsData>("_flightTime", 10f - g, "_capacity", 2 + g));
            }

            // A building with no recipe gets a null prefab at every grade.
            var recipe = Recipe(building);
            if (recipe.product == null) return null;
            // Higher grades make more and work faster: g = 1 yields 2 goods in 7 s. Each click
            // takes 25 of the 100 health, which comes back at 10 per second.
            var settings = Build.New<ProducerBuildingSettingsData>("_goodsCount", 1 + g, "_goodsType", recipe.product.Value,
                "_workTime", 8f - g, "_workBonusTimePerClick", 1f, "_totalHealth", 100f, "_healthRestorePerSecond", 10f,
                "_healthLossPerClick", 25f, "_speedEffectModifier", 2f, "_speedEffectFadePerSecond", 0.5f, "_breakTime", 5f);
            // Each recipe input is charged once per run.
            var cost = recipe.inputs.Select(input => Build.New<GoodsWithCount>("_goodsType", input, "_goodsCount", 1)).ToArray();
            return LevelPrefabs.Producer(building, grade, settings, cost);
        }

        // What each producer makes, and from what (one of each input per product).
        private static (LevelGoods? product, LevelGoods[] inputs) Recipe(LevelBuilding building) => building switch
        {
            LevelBuilding.Bakery => (LevelGoods.Cake, new[] { LevelGoods.Egg }),
            LevelBuilding.Confectionary => (LevelGoods.Pie, new[] { LevelGoods.Egg, LevelGoods.Cake }),
            LevelBuilding.Kitchen => (LevelGoods.BaconAndEggs, new[] { LevelGoods.Egg, LevelGoods.Bacon }),
            LevelBuilding.BurgerJoint => (LevelGoods.Burger, new[] { LevelGoods.Bacon, LevelGoods.Cake }),
            LevelBuilding.Separator => (LevelGoods.SourCream, new[] { LevelGoods.Milk }),
            LevelBuilding.CurdCottage => (LevelGoods.CottageCheese, new[] { LevelGoods.Milk }),
            LevelBuilding.CheeseFactory => (LevelGoods.Cheese, new[] { LevelGoods.Milk, LevelGoods.SourCream }),
            LevelBuilding.Pizzeria => (LevelGoods.Pizza, new[] { LevelGoods.Cheese, LevelGoods.Bacon }),
            _ => (null, new LevelGoods[0])
        };

        // Each slot's place (the field's scaled to its size); each slot's five production points in a row between it
        // and the field; the warehouse box places by grade in rows of three by the warehouse.
        private static LevelBuildingsTransformData TransformData()
        {
            var data = new LevelBuildingsTransformData
            {
                BuildingSlots = Build.Enumed<TransformData, LevelBuildingSlot>(slot => slot == LevelBuildingSlot.GrassField
                    ? new TransformData(SlotPositions[(int)slot], Quaternion.identity, FieldSize)
                    : Place(SlotPositions[(int)slot])),
                BuildingsProductionPoints = Build.Enumed<EnumedArray<TransformData, LevelBuildingProductionPoint>, LevelBuildingSlot>(slot =>
                {
                    var position = SlotPositions[(int)slot];
                    // toField points from the slot toward the origin in the ground plane and
                    // across is it turned a quarter turn; the five points sit 8 units toward the
                    // field, 2 apart, centred on point value 2. For the slot at (36, 0, 0),
                    // toField is (-1, 0, 0), across is (0, 0, 1), and point 0 lands at (28, 0,
                    // -4).
                    var toField = new Vector3(-position.x, 0f, -position.z).normalized;
                    var across = new Vector3(toField.z, 0f, -toField.x);
                    // A slot at x = z = 0 has a zero direction, so all five of its points fall on
                    // (0, 0, 0).
                    return Build.Enumed<TransformData, LevelBuildingProductionPoint>(point =>
                        Place(new Vector3(position.x, 0f, position.z) + toField * 8f + across * (2f * ((int)point - 2))));
                }),
                WarehouseBoxes = Build.Enumed<TransformDataArray, LevelBuildingGrade>(grade =>
                {
                    // Box i goes to column i / 3 and row i % 3 around the warehouse slot, one unit
                    // up: box 4 sits at offset (-6 + 2.5, 1, -3 + 3) = (-3.5, 1, 0).
                    var boxes = new TransformDataArray { Count = WarehouseSlots[(int)grade] };
                    for (var i = 0; i < boxes.Count; i++)
                        boxes[i] = Place(SlotPositions[(int)LevelBuildingSlot.WarehouseSlot] + new Vector3(-6f + 2.5f * (i / 3), 1f, -3f + 3f * (i % 3)));
                    return boxes;
                })
            };
            return data;
        }

        /// <summary>
        /// Identity rotation and unit scale; the position is kept as given.
        /// </summary>
        private static TransformData Place(Vector3 position) => new TransformData(position, Quaternion.identity, Vector3.one);

        private static LevelGoodsInstaller Goods()
        {
            // Every goods type shares the same gather times and appear easing, which grows from 0
            // to 1 in 0.3 s with EaseOutBack.
            var timeToGather = new GoodsTimeToGatherData { Value = 15f, FallValue = 10f };
            var appear = new EasingSettingsData { TotalTime = 0.3f, Function = EasingFunction.Ease.EaseOutBack, StartValue = 0f, EndValue = 1f };
            return Build.Asset<LevelGoodsInstaller>().Set("_levelGoodsPrefabs", Build.New<LevelGoodsPrefabs>("_prefabs",
                Build.Enumed<GameObject, LevelGoods>(goods => LevelPrefabs.Goods(goods, timeToGather, appear))));
        }

        // The bear (five quick clicks cage it); the cold has no prefab, it freezes the animals where they are.
        private static LevelDisastersInstaller Disasters()
        {
            // Health 100 falls 25 per click and returns at 5 per second; the cage idle times rise
            // by 5 s a step, from 15 to 35.
            var bear = Build.New<BearSettingsData>("_totalHealth", 100f, "_healthLossPerClick", 25f, "_healthRestorePerSecond", 5f,
                "_idleInCageTime", 15f, "_idleInCageTime2", 20f, "_idleInCageTime3", 25f, "_idleInCageTime4", 30f, "_idleInCageTime5", 35f,
                "_destroyCageTime", 5f);
            // Only the bear gets a prefab, moving at base and slow speed 3 and fast speed 5; every
            // other disaster entry stays null.
            var prefabs = Build.Enumed<GameObject, LevelDisasters>(disaster =>
                disaster == LevelDisasters.Bear ? LevelPrefabs.Bear(bear, Movement(3f, 3f, 5f)) : null);
            return Build.Asset<LevelDisastersInstaller>().Set("_levelDisastersPrefabs", Build.New<LevelDisastersPrefabs>("_prefabs", prefabs));
        }

        /// <summary>
        /// Every icon is a blank sprite named by its prefix and the enum value, for example Slot
        /// followed by an animal's name.
        /// </summary>
        private static LevelUiIconsInstaller UiIcons() => Build.Asset<LevelUiIconsInstaller>()
            .Set("_goalsIcons", Build.New<GoalsIcons>("_icons", Sprites<LevelGoal>("Goal")))
            .Set("_buyBuildingIcons", Build.New<BuyBuildingIcons>("_icons", Build.Enumed<ButtonSprites, LevelBuilding>(building =>
                Build.New<ButtonSprites>("_normalSprite", Build.BlankSprite("Buy" + building)))))
            .Set("_deliveryIcons", Build.New<DeliveryIcons>(
                "_animalCardIcons", Sprites<LevelAnimal>("Card"), "_warehouseBoxCardIcons", Sprites<LevelWarehouseBox>("Card"),
                "_animalSlotIcons", Sprites<LevelAnimal>("Slot"), "_warehouseBoxSlotIcons", Sprites<LevelWarehouseBox>("Slot")))
            .Set("_helpIcons", Build.New<HelpIcons>(
                "_bigIcons", Sprites<LevelGoods>("Big"), "_smallIcons", Sprites<LevelGoods>("Small"),
                "_smallIconsDisabled", Sprites<LevelGoods>("SmallDisabled")));

        /// <summary>
        /// Grass health starts between 40 and 60 and falls fastest in hot weather, 2 per second,
        /// and slowest in rain, 0.5; any weather not listed loses 1.
        /// </summary>
        private static LevelWeatherInstaller Weather() => Build.Asset<LevelWeatherInstaller>()
            .Set("_weatherGrassSettings", Build.New<WeatherGrassSettings>("_grassHealthMax", 60f, "_grassHealthMin", 40f,
                "_grassAppearTime", 0.5f, "_grassAppearEasing", EasingFunction.Ease.EaseOutBack,
                "_grassHealthLossPerSecond", Build.Enumed<float, LevelWeather>(weather => weather switch
                {
                    LevelWeather.Hot => 2f, LevelWeather.Rainy => 0.5f, LevelWeather.Cold => 1.5f, _ => 1f
                })))
            .Set("_rainSettingsData", Rain());

        /// <summary>
        /// Each call makes new rain data, so the weather installer and the grade-5 pump get
        /// separate objects with equal values: 1 to 4 grass every 4 to 8 s, each with health 40 to
        /// 60.
        /// </summary>
        private static RainSettingsData Rain() => Build.New<RainSettingsData>("_minGrassCount", 1, "_maxGrassCount", 4,
            "_minTimeBetweenGrassAppear", 4f, "_maxTimeBetweenGrassAppear", 8f, "_minGrassHealth", 40f, "_maxGrassHealth", 60f);

        /// <summary>
        /// One blank sprite for each enum value, named by the prefix followed by the value.
        /// </summary>
        private static EnumedArray<Sprite, TEnum> Sprites<TEnum>(string prefix) where TEnum : struct, Enum =>
            Build.Enumed<Sprite, TEnum>(value => Build.BlankSprite(prefix + value));
    }
}
