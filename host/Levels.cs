// The levels list (LevelsInstaller's LevelsList): six days in their plainest working form, one of each weather that has
// its own scene, with goals, time parameters, money, animals, the buildings of each slot, plane goods and disasters.
using System.Linq;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Level.Goods;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Builds the levels list that LevelsInstaller reads. List gathers six day descriptions and
    /// three seasons; each Day method hands its numbers to Level, which fills a named
    /// ScriptableLevelDescription asset. The helpers below build the nested values with Build.New,
    /// and the fields are named by strings that must match the game types' private serialized field
    /// names. The season counts 3 + 3 + 0 add up to the six days.
    /// </summary>
    public static class Levels
    {
        // LevelsList.LevelsSeasons leaves the list's last season out, so the seasons end with an empty one.
        public static LevelsList List() => Build.New<LevelsList>(
            "_levels", new[] { Day1(), Day2(), Day3(), Day4(), Day5(), Day6() },
            "_levelsSeasons", new[] { Season("ui_season_spring", 3), Season("ui_season_summer", 3), Season("", 0) });

        // A short first day: buy two ducks and pick up two eggs (its tutorial shows the field, ducks, pump, an egg and the goals).
        private static ScriptableLevelDescription Day1() => Level("Level1", LevelWeather.Normal, 250,
            Time(60, 90, 150, 10, 10, 10),
            new[] { Goal(LevelGoal.DuckCount, 3), Goal(LevelGoal.EggGather, 2) },
            Animals((LevelAnimal.Duck, 1, true, true)),
            Slots((LevelBuildingSlot.BuildingSlot1, Slot(LevelBuilding.Bakery))),
            new[] { LevelGoods.Egg });

        // The first bear half a minute in, as TutorialLevel2 (day 2) shows it; a dog can be bought against it.
        private static ScriptableLevelDescription Day2() => Level("Level2", LevelWeather.Hot, 300,
            Time(120, 180, 300, 10, 15, 20),
            new[] { Goal(LevelGoal.EggGather, 6), Goal(LevelGoal.MoneyCount, 500) },
            Animals((LevelAnimal.Duck, 2, true, true), (LevelAnimal.Cat, 0, true, false), (LevelAnimal.Dog, 0, true, false)),
            Slots((LevelBuildingSlot.BuildingSlot1, Slot(LevelBuilding.Bakery, LevelBuilding.Confectionary))),
            new[] { LevelGoods.Egg, LevelGoods.Cake },
            new[] { Disaster(LevelDisasters.Bear, 30, new Vector3(0f, 0f, 15f), 0) });

        /// <summary>
        /// Rainy day with 400 money and no disasters or recommendations, so Level stores empty
        /// arrays for both. Two pigs stand at the start against a goal of 4. With Time(150, 240,
        /// 360, …), a finish at 200 s gets three stars and one at 300 s gets two.
        /// </summary>
        private static ScriptableLevelDescription Day3() => Level("Level3", LevelWeather.Rainy, 400,
            Time(150, 240, 360, 10, 15, 20),
            new[] { Goal(LevelGoal.PigCount, 4), Goal(LevelGoal.BaconGather, 5) },
            Animals((LevelAnimal.Duck, 1, true, true), (LevelAnimal.Pig, 2, true, true), (LevelAnimal.Cat, 0, true, false)),
            // the day's tutorial (TutorialLevel3) has the first workshop built on slot 6
            Slots((LevelBuildingSlot.BuildingSlot6, Slot(LevelBuilding.Bakery, LevelBuilding.Confectionary)),
                (LevelBuildingSlot.BuildingSlot2, Slot(LevelBuilding.Kitchen, LevelBuilding.BurgerJoint))),
            new[] { LevelGoods.Egg, LevelGoods.Bacon });

        /// <summary>
        /// Recommendations is passed by name so that disasters can keep its null default. Slot 1
        /// starts with the Bakery already standing (Building1), while slot 2 offers the Separator
        /// or the CurdCottage and starts empty.
        /// </summary>
        private static ScriptableLevelDescription Day4() => Level("Level4", LevelWeather.Cool, 500,
            Time(180, 300, 420, 15, 20, 25),
            new[] { Goal(LevelGoal.MilkCount, 3), Goal(LevelGoal.CakeCount, 2), Goal(LevelGoal.MoneyCount, 800) },
            Animals((LevelAnimal.Duck, 2, true, true), (LevelAnimal.Cow, 1, true, true), (LevelAnimal.Cat, 0, true, false)),
            Slots((LevelBuildingSlot.BuildingSlot1, Slot(LevelBuilding.Bakery, LevelBuilding.None, LevelBuildingSlotInitialState.Building1)),
                (LevelBuildingSlot.BuildingSlot2, Slot(LevelBuilding.Separator, LevelBuilding.CurdCottage))),
            new[] { LevelGoods.Egg, LevelGoods.Milk },
            recommendations: new[] { Recommendation(LevelBuilding.Bakery, LevelBuildingGrade.Grade2) });

        // The cold freezes two producing animals a minute in.
        private static ScriptableLevelDescription Day5() => Level("Level5", LevelWeather.Cold, 600,
            Time(180, 300, 480, 15, 20, 25),
            new[] { Goal(LevelGoal.EggGather, 10), Goal(LevelGoal.BaconCount, 3) },
            Animals((LevelAnimal.Duck, 3, true, true), (LevelAnimal.Pig, 1, true, true), (LevelAnimal.Cat, 0, true, false)),
            Slots((LevelBuildingSlot.BuildingSlot1, Slot(LevelBuilding.Bakery, LevelBuilding.Confectionary)),
                (LevelBuildingSlot.BuildingSlot2, Slot(LevelBuilding.Kitchen, LevelBuilding.BurgerJoint))),
            new[] { LevelGoods.Egg, LevelGoods.Bacon },
            new[] { Disaster(LevelDisasters.Cold, 60, Vector3.zero, 2) });

        // A bear comes into the field half a minute in; a dog can be bought against it.
        private static ScriptableLevelDescription Day6() => Level("Level6", LevelWeather.Normal, 600,
            Time(240, 360, 540, 20, 25, 30),
            new[] { Goal(LevelGoal.EggCount, 5), Goal(LevelGoal.MoneyCount, 1000) },
            Animals((LevelAnimal.Duck, 2, true, true), (LevelAnimal.Cat, 0, true, false), (LevelAnimal.Dog, 0, true, false)),
            Slots((LevelBuildingSlot.BuildingSlot1, Slot(LevelBuilding.Bakery, LevelBuilding.Confectionary)),
                (LevelBuildingSlot.BuildingSlot2, Slot(LevelBuilding.Kitchen, LevelBuilding.BurgerJoint))),
            new[] { LevelGoods.Egg, LevelGoods.Cake, LevelGoods.Bacon },
            new[] { Disaster(LevelDisasters.Bear, 30, new Vector3(0f, 0f, 15f), 0) },
            new[] { Recommendation(LevelBuilding.BearCage, LevelBuildingGrade.Grade2) });

        /// <summary>
        /// Builds the description asset under the given name, such as "Level3". Null disasters or
        /// recommendations become empty arrays, so the asset never holds null in those two fields.
        /// The slots and animals arrive as EnumedArrays with one entry for each enum key.
        /// </summary>
        private static ScriptableLevelDescription Level(string name, LevelWeather weather, int money, LevelTimeParameters time,
            LevelGoalDescription[] goals, EnumedArray<LevelAnimalSettings, LevelAnimal> animals,
            EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot> slots, LevelGoods[] planeGoods,
            LevelDisasterSettings[] disasters = null, LevelRecommendation[] recommendations = null) =>
            Build.Asset<ScriptableLevelDescription>(name)
                .Set("_levelWeather", weather)
                .Set("_money", money)
                .Set("_levelTimeParameters", time)
                .Set("_levelGoals", goals)
                .Set("_animalsSettings", animals)
                .Set("_slotsSettings", slots)
                .Set("_planeDeliveryGoods", planeGoods)
                .Set("_disasters", disasters ?? new LevelDisasterSettings[0])
                .Set("_recommendations", recommendations ?? new LevelRecommendation[0]);

        // Seconds: under timeDeveloper a purple star, under time3 three stars, under time2 two, else one.
        private static LevelTimeParameters Time(float timeDeveloper, float time3, float time2, int diamonds1, int diamonds2, int diamonds3) =>
            Build.New<LevelTimeParameters>("_timeDeveloper", timeDeveloper, "_time3", time3, "_time2", time2,
                "_diamonds1", diamonds1, "_diamonds2", diamonds2, "_diamonds3", diamonds3);

        /// <summary>
        /// A goal type and the count that meets it. For example, Goal(LevelGoal.EggGather, 2) on
        /// day 1 means two eggs picked up.
        /// </summary>
        private static LevelGoalDescription Goal(LevelGoal type, int target) =>
            Build.New<LevelGoalDescription>("_type", type, "_targetValue", target);

        /// <summary>
        /// Each tuple gives an animal's initial count and whether it can be bought and sold.
        /// Build.Enumed asks the lambda for each LevelAnimal key's settings. For example, day 2's
        /// (Cat, 0, true, false) means no cat at the start, one can be bought, and it cannot be
        /// sold.
        /// </summary>
        private static EnumedArray<LevelAnimalSettings, LevelAnimal> Animals(params (LevelAnimal animal, int initial, bool canBuy, bool canSell)[] settings) =>
            Build.Enumed<LevelAnimalSettings, LevelAnimal>(animal =>
            {
                // A linear scan, so if an animal is listed twice, its first tuple wins.
                foreach (var s in settings)
                    if (s.animal == animal)
                        return Build.New<LevelAnimalSettings>("_initialCount", s.initial, "_canBuy", s.canBuy, "_canSell", s.canSell);
                // Animals left out of the list get settings built with no field values given, so
                // they keep the type's defaults.
                return Build.New<LevelAnimalSettings>();
            });

        // Every day has the grass field, water pump, car, plane and warehouse standing; the producer slots given are
        // offered (empty unless said). Initial grades are capped by the profile's upgrades, so the cap is the top grade.
        private static EnumedArray<LevelBuildingSlotConfiguration, LevelBuildingSlot> Slots(params (LevelBuildingSlot slot, LevelBuildingSlotConfiguration configuration)[] producers) =>
            Build.Enumed<LevelBuildingSlotConfiguration, LevelBuildingSlot>(slot =>
            {
                // The five fixed slots are matched before the producer list is read, so a producer
                // tuple naming one of them has no effect.
                switch (slot)
                {
                    // Each fixed slot holds a single building (second choice None) that stands
                    // from the start because of the Building1 state.
                    case LevelBuildingSlot.GrassField: return Slot(LevelBuilding.GrassField, LevelBuilding.None, LevelBuildingSlotInitialState.Building1);
                    case LevelBuildingSlot.WaterPumpSlot: return Slot(LevelBuilding.WaterPump, LevelBuilding.None, LevelBuildingSlotInitialState.Building1);
                    case LevelBuildingSlot.CarSlot: return Slot(LevelBuilding.Car, LevelBuilding.None, LevelBuildingSlotInitialState.Building1);
                    case LevelBuildingSlot.PlaneSlot: return Slot(LevelBuilding.Plane, LevelBuilding.None, LevelBuildingSlotInitialState.Building1);
                    case LevelBuildingSlot.WarehouseSlot: return Slot(LevelBuilding.Warehouse, LevelBuilding.None, LevelBuildingSlotInitialState.Building1);
                }

                // FirstOrDefault on value tuples returns a default tuple when nothing matches, and
                // its configuration is null. On day 1, BuildingSlot2 finds no tuple, so this
                // yields null. If a slot is listed twice, the first tuple wins.
                var producer = producers.FirstOrDefault(p => p.slot == slot).configuration;
                // A null configuration becomes a slot offering no building, with the Empty state.
                return producer ?? Slot(LevelBuilding.None);
            });

        /// <summary>
        /// building1 and building2 are the slot's two building choices, and the state defaults to
        /// Empty. Every slot gets Grade5 as its initial grade, whether it is empty, offered or
        /// standing.
        /// </summary>
        private static LevelBuildingSlotConfiguration Slot(LevelBuilding building1, LevelBuilding building2 = LevelBuilding.None,
            LevelBuildingSlotInitialState initialState = LevelBuildingSlotInitialState.Empty) =>
            Build.New<LevelBuildingSlotConfiguration>("_levelBuilding1", building1, "_levelBuilding2", building2,
                "_initialState", initialState, "_initialStateGrade", LevelBuildingGrade.Grade5);

        /// <summary>
        /// timeFromStart is in seconds, as the day comments read 30 as half a minute. The bear uses
        /// the position (0, 0, 15) with no frozen animals, while the cold on day 5 uses
        /// Vector3.zero and freezes 2.
        /// </summary>
        private static LevelDisasterSettings Disaster(LevelDisasters disaster, float timeFromStart, Vector3 position, int frozenAnimals) =>
            Build.New<LevelDisasterSettings>("_disaster", disaster, "_timeFromStart", timeFromStart, "_position", position,
                "_frozenAnimalsCount", frozenAnimals);

        /// <summary>
        /// A building and a grade suggested for the level. Day 6, for example, recommends a Grade2
        /// BearCage.
        /// </summary>
        private static LevelRecommendation Recommendation(LevelBuilding building, LevelBuildingGrade grade) =>
            Build.New<LevelRecommendation>("_levelBuilding", building, "_levelBuildingGrade", grade);

        /// <summary>
        /// A locale key and how many consecutive levels the season spans. Spring 3 and summer 3
        /// take days 1–3 and 4–6.
        /// </summary>
        private static LevelsSeason Season(string nameKey, int levelsCount) =>
            Build.New<LevelsSeason>("_seasonNameLocaleKey", nameKey, "_levelsCount", levelsCount);
    }
}
