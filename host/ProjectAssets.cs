// The project context's installers and the settings, prefabs and assets they hand on, built in code in their
// plainest working form: profiles (a new player's start profile), levels, the meta map's configs and prefabs, achievements.
using System;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Configs;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.Config;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using FarmFrenzy.Tutorial;
using GameOn.EnumedArray;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Host
{
    public static class ProjectAssets
    {
        private static readonly int MetaBuildingsCount = Enum.GetValues(typeof(MetaBuilding)).Length;

        public static void CreateProjectContext()
        {
            // The level installers (LevelAssets.Installers) go to each level scene's context: the systems they queue
            // for injection need the level's own bindings (LevelGoodsState, ILevelDescription…). The FX are spawned on
            // the meta map too, so their installer is the project's as well.
            var levelsList = Levels.List();
            ProjectContext.Create(
                BootAssets.ScenesInstaller(),
                BootAssets.AudioInstaller(),
                ProfilesInstaller(levelsList.LevelsCount),
                Build.Asset<LevelsInstaller>().Set("_levelsList", levelsList),
                MetaInstaller(),
                AchievementsInstaller(),
                LevelAssets.FxInstaller());
        }

        private static ProfilesInstaller ProfilesInstaller(int levelsCount)
        {
            var startProfile = Build.Asset<StartProfile>()
                .Set("_cursorTexture", new Texture2D(1, 1))
                .Set("_profile", NewProfile(levelsCount));
            var testProfile = Build.Asset<TestProfile>().Set("_profile", TestProfile(levelsCount));
            return Build.Asset<ProfilesInstaller>()
                .Set("_testProfile", testProfile)
                .Set("_startProfile", startProfile)
                .Set("_localizedImagesList", Build.New<LocalizedImagesList>());
        }

        // A new player: the first day open, the rest locked (a day's stars count up from Unlocked); no upgrades bought,
        // no meta building built, no tutorial step done, no achievement, an empty wallet, sound on.
        private static Profile NewProfile(int levelsCount) => Build.New<Profile>(
            "_profileLevels", Build.New<ProfileLevels>("_selectedLevel", 0,
                "_levelResults", Enumerable.Range(0, levelsCount).Select(i => i == 0 ? LevelResult.Unlocked : LevelResult.Locked).ToArray()),
            "_profileUpgrades", Build.New<ProfileUpgrades>(
                "_buildingUpgrades", Build.Enumed<LevelBuildingGrade, LevelBuilding>(_ => LevelBuildingGrade.Grade1),
                "_metaBuildingLevels", Build.Enumed<MetaBuildingGrade, MetaBuilding>(_ => MetaBuildingGrade.Grade0),
                "_animalCounts", Build.Enumed<int, MetaBuilding>(_ => 0)),
            "_profileWallet", Build.New<ProfileWallet>("_uncollectedCoins", new int[MetaBuildingsCount]),
            "_profileApplicationSettings", Build.New<ProfileApplicationSettings>("_soundVolume", 0.8f, "_musicVolume", 0.6f),
            "_profileAchievements", Build.New<ProfileAchievements>("_achievements", Build.Enumed<AchievementGrade, Achievement>(_ => AchievementGrade.None)),
            "_tutorials", Build.New<ProfileTutorials>("_steps", Build.Enumed<int, TutorialSteps>(_ => 0)));

        // The editor's "Test" profile: every day open and a full wallet.
        private static Profile TestProfile(int levelsCount)
        {
            var profile = NewProfile(levelsCount);
            profile.ProfileName = "Test";
            for (var i = 0; i < levelsCount; i++)
                profile.ProfileLevels.LevelResults[i] = LevelResult.Unlocked;
            profile.ProfileWallet.Coins = 10000;
            profile.ProfileWallet.Stars = 50;
            profile.ProfileWallet.PurpleStars = 5;
            profile.ProfileWallet.Diamonds = 1000;
            return profile;
        }

        private static MetaInstaller MetaInstaller() => Build.Asset<MetaInstaller>()
            .Set("_buildingUpgradesPrice", Build.New<BuildingUpgradesPriceConfig>("_prices",
                Build.Enumed<EnumedArray<int, LevelBuildingGrade>, LevelBuilding>(_ => Build.Enumed<int, LevelBuildingGrade>(UpgradePrice))))
            .Set("_metaConfig", MetaConfig())
            .Set("_metaBuildingsSpawnConfig", MetaBuildingsSpawnConfig());

        // A level building's upgrade in diamonds: the first day's three stars buy Grade2, Grade3 takes longer.
        private static int UpgradePrice(LevelBuildingGrade grade) => new[] { 0, 20, 50, 100, 200 }[(int)grade];

        // Arrays by meta grade 0..5. The house and garden start on stars, the animal houses on stars and a vegetable
        // from the garden; later grades cost coins, which the animal houses earn after each day.
        private static MetaConfig MetaConfig() => Build.New<MetaConfig>(
            "_buildingPrices", Build.Enumed<EnumedArray<MetaPrice, MetaBuildingGrade>, MetaBuilding>(b => Build.Enumed<MetaPrice, MetaBuildingGrade>(g => MetaPrice(b, g))),
            "_duckPrices", new[] { 0, 50, 75, 100, 150, 200 },
            "_pigPrices", new[] { 0, 100, 150, 200, 300, 400 },
            "_cowPrices", new[] { 0, 150, 225, 300, 450, 600 },
            "_horsePrices", new[] { 0, 250, 375, 500, 750, 1000 },
            "_houseModifiers", new[] { 1f, 1.1f, 1.2f, 1.3f, 1.5f, 1.75f },
            "_gardenCapacities", new[] { 0, 3, 5, 8, 12, 20 },
            "_duckIncomes", new[] { 0, 10, 15, 20, 30, 40 },
            "_pigIncomes", new[] { 0, 20, 30, 40, 60, 80 },
            "_cowsIncomes", new[] { 0, 30, 45, 60, 90, 120 },
            "_horseIncomes", new[] { 0, 50, 75, 100, 150, 200 });

        private static MetaPrice MetaPrice(MetaBuilding building, MetaBuildingGrade grade)
        {
            var g = (int)grade;
            if (g < 1 || g > 5) return new MetaPrice();
            switch (building)
            {
                case MetaBuilding.House:
                    return g == 1 ? new MetaPrice { Stars = 2 } : new MetaPrice { Coins = 200 * (g - 1), Stars = 4 * (g - 1) };
                case MetaBuilding.Garden:
                    return g == 1 ? new MetaPrice { Stars = 3 } : new MetaPrice { Coins = 150 * (g - 1), Stars = 4 * (g - 1) };
                case MetaBuilding.DuckHouse:
                case MetaBuilding.PigHouse:
                case MetaBuilding.CowHouse:
                case MetaBuilding.HorseHouse:
                    var step = (int)building - (int)MetaBuilding.DuckHouse + 1;
                    return g == 1 ? new MetaPrice { Stars = 2 + step } : new MetaPrice { Coins = 100 * step * (g - 1), Stars = 2 * (g - 1) };
                default:
                    return new MetaPrice { Coins = 300, PurpleStars = building == MetaBuilding.Dummy || building == MetaBuilding.Tractor ? 1 : 0 };
            }
        }

        // A prefab per meta building and grade (grade 0 is its construction site), a coin prefab, and where each
        // building and coin stands on the map:
        // two rows on the ground, the coins above and in front of their building.
        private static MetaBuildingsSpawnConfig MetaBuildingsSpawnConfig()
        {
            var positions = Enumerable.Range(0, MetaBuildingsCount).Select(i => new Vector3((i % 7 - 3) * 6f, 0f, i / 7 * 8f)).ToArray();
            var rotations = Enumerable.Repeat(Quaternion.identity, MetaBuildingsCount).ToArray();
            return Build.New<MetaBuildingsSpawnConfig>(
                "_prefabs", Build.Enumed<EnumedArray<GameObject, MetaBuildingGrade>, MetaBuilding>(b => Build.Enumed<GameObject, MetaBuildingGrade>(g => MetaBuildingPrefab(b, g))),
                "_coinPrefab", CoinPrefab(),
                "_appearEasing", EasingFunction.Ease.EaseOutBack,
                "_appearTime", 0.5f,
                "_constructionPositions", positions,
                "_constructionRotations", rotations,
                "_buildingsPositions", positions,
                "_buildingsRotations", rotations,
                "_coinsPositions", positions.Select(p => p + new Vector3(0f, 3f, -2f)).ToArray(),
                "_coinsRotations", rotations);
        }

        // A clickable building: its entity holds the GameObject (the appear/disappear systems scale its Transform), its
        // BuildingClickData and its pointer collider. MetaBuildingSpawnSystem adds the MetaBuildingProxy.
        private static GameObject MetaBuildingPrefab(MetaBuilding building, MetaBuildingGrade grade)
        {
            var prefab = Build.Prefab(building.ToString() + grade);
            prefab.Add<BoxCollider>().size = new Vector3(4f, 3f, 4f);
            prefab.Add<PointerColliderProxy>();
            prefab.Add<GeneratedAuthoringComponent<BuildingClickData>>().Value = new BuildingClickData { Type = building };
            prefab.Add<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            return prefab;
        }

        // A clickable coin; CoinSpawnSystem adds the CoinProxy with its value.
        private static GameObject CoinPrefab()
        {
            var prefab = Build.Prefab("Coin");
            prefab.Add<SphereCollider>().radius = 0.75f;
            prefab.Add<PointerColliderProxy>();
            prefab.Add<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
            return prefab;
        }

        private static AchievementsInstaller AchievementsInstaller() => Build.Asset<AchievementsInstaller>()
            .Set("_achievementsIcons", Build.New<AchievementsIcons>("_icons",
                Build.Enumed<EnumedArray<Sprite, AchievementGrade>, Achievement>(a => Build.Enumed<Sprite, AchievementGrade>(g => Build.BlankSprite($"{a}{g}")))));
    }
}
