using System;
using System.Linq;
using System.Reflection;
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
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.Coin;
using FarmFrenzy.MetaMap.MetaMap.MainShop;
using FarmFrenzy.MetaMap.MetaMap.MetaBuildings;
using FarmFrenzy.Scenes;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // The meta map as its scene joins it: MetaInstaller in the container, MetaBuildingsStartup converted in a World with the
    // meta systems, the controller with its build window, the shop's windows. A click is the PointerUpData the pointer systems add.
    public class MetaBuildingsTests : IDisposable
    {
        private readonly LevelEnv _meta = new LevelEnv(world: "Meta");
        private readonly GameObject _scene = new GameObject("Scene");
        private readonly ProfilesEnv _env;
        private readonly ProfileProvider _provider;

        public MetaBuildingsTests()
        {
            _meta.Roots.Add(_scene);
            _env = _meta.Profiles;
            _provider = _env.Container.Resolve<ProfileProvider>();
            _provider.CreateProfile("Ann");
            _provider.ActiveProfile.ProfileWallet.UncollectedCoins = new int[Enum.GetValues(typeof(MetaBuilding)).Length];
            _env.Container.Bind<AchievementsTracker>().AsSingle();
            _env.Container.Install(ScriptableObject.CreateInstance<LevelsInstaller>().Set("_levelsList",
                new LevelsList().Set("_levels", new[] { ScriptableObject.CreateInstance<ScriptableLevelDescription>() })));

            // A prefab per building and grade, named so ("House0"), and a coin; all clickable entities once instantiated.
            var holder = Go("Prefabs", _scene, false);
            GameObject Prefab(string name)
            {
                var prefab = Go(name, holder);
                prefab.AddComponent<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;
                return prefab;
            }
            var prefabs = Enumed<EnumedArray<GameObject, MetaBuildingGrade>, MetaBuilding>(b => Enumed<GameObject, MetaBuildingGrade>(g =>
            {
                var building = Prefab($"{b}{(int)g}");
                building.AddComponent<GeneratedAuthoringComponent<BuildingClickData>>().Value = new BuildingClickData { Type = b };
                return building;
            }));
            var places = new Vector3[prefabs.Length];
            var turns = new Quaternion[places.Length];
            var prices = Enumed<EnumedArray<MetaPrice, MetaBuildingGrade>, MetaBuilding>(b => Enumed<MetaPrice, MetaBuildingGrade>(g =>
                g != MetaBuildingGrade.Grade1 ? new MetaPrice() : new MetaPrice { Stars = b == MetaBuilding.House ? 2 : 4 }));
            var upgradePrices = Enumed<EnumedArray<int, LevelBuildingGrade>, LevelBuilding>(b => Enumed<int, LevelBuildingGrade>(g => new[] { 0, 20, 50, 100, 200 }[(int)g]));
            _env.Container.Install(ScriptableObject.CreateInstance<MetaInstaller>()
                .Set("_metaConfig", new MetaConfig().Set("_buildingPrices", prices).Set("_houseModifiers", new[] { 1f, 1.1f }).Set("_pigIncomes", new[] { 0, 20 }))
                .Set("_buildingUpgradesPrice", new BuildingUpgradesPriceConfig().Set("_prices", upgradePrices))
                .Set("_metaBuildingsSpawnConfig", new MetaBuildingsSpawnConfig().Set("_prefabs", prefabs).Set("_coinPrefab", Prefab("Coin")).Set("_appearTime", 0.1f)
                    .Set("_constructionPositions", places).Set("_constructionRotations", turns).Set("_buildingsPositions", places)
                    .Set("_buildingsRotations", turns).Set("_coinsPositions", places).Set("_coinsRotations", turns)));
            _env.Container.InjectGameObject(Texts(Go("Resources", _scene).AddComponent<MetaMapResourcesPanel>(),
                "_starsLabel", "_coinsLabel", "_vegetablesLabel", "_purpleLabel", "_diamondsLabel").gameObject);
        }

        [Fact]
        public void MapStandsBuildingsByGradeCoinsPayIntoTheWalletAndAClickedSiteIsBuiltOrRefused()
        {
            var wallet = _provider.ActiveProfile.ProfileWallet;
            _provider.ActiveProfile.ProfileUpgrades.MetaBuildingLevels.SetValue(MetaBuilding.DuckHouse, MetaBuildingGrade.Grade2);
            wallet.UncollectedCoins[(int)MetaBuilding.DuckHouse] = 30;
            wallet.Stars = 3;
            wallet.Vegetables = 1;

            // The controller with its windows, hidden at its Awake; the scene was loaded from the preloader.
            var root = Go("MetaMap", _scene, false);
            var controller = root.AddComponent<MetaMapController>();
            foreach (var field in typeof(MetaMapController).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(GameUiElement).IsAssignableFrom(f.FieldType)))
                field.SetValue(controller, Go(field.Name, root, false).AddComponent(field.FieldType));
            var buildWindow = Texts(root.GetComponentInChildren<MetaBuildingBuildWindow>(true), "_nameLabel", "_incomeLabel", "_priceLabel");
            var buy = Go("Buy", buildWindow.gameObject).AddComponent<Button>();
            buy.onClick.AddListener(buildWindow.Buy);
            buildWindow.Set("_metaMapResourcesPanel", Object.FindObjectOfType<MetaMapResourcesPanel>()).Set("_buyButton", buy).Set("_animationTime", 0.1f);
            _env.Container.Inject(buildWindow);
            controller.Set("_profileProvider", _provider).Set("_localizationProvider", _env.Container.Resolve<LocalizationProvider>())
                .Set("_preloader", Go("Preloader", _scene, false).AddComponent<Preloader>().Set("_sceneLoadedFromPreloader", true));
            root.SetActive(true);

            var startup = Go("MetaBuildingsStartup", _scene);
            startup.AddComponent<ConvertToEntity>();
            _env.Container.Inject(startup.AddComponent<MetaBuildingsStartup>());
            _meta.Systems = new[]
            {
                typeof(ConvertToEntitySystem), typeof(MetaBuildingSpawnSystem), typeof(CoinSpawnSystem), typeof(BuildingClickSystem), typeof(CoinClickSystem),
                typeof(MetaBuildingAppearSystem), typeof(MetaBuildingDisappearSystem), typeof(CoinAppearSystem), typeof(CoinDisappearSystem), typeof(PointerUpCleanupSystem)
            }.Select(_meta.World.GetOrCreateSystem).ToArray();
            _meta.Frames(6);

            Assert.Equal("DuckHouse2(Clone)", Building(MetaBuilding.DuckHouse).name);
            Assert.Equal("House0(Clone)", Building(MetaBuilding.House).name);
            var coins = _meta.Manager.CreateEntityQuery(typeof(CoinData), typeof(Transform));
            var coin = coins.ToEntityArray(Allocator.Temp).Single();
            Assert.Equal(new CoinData { BuildingType = MetaBuilding.DuckHouse, Value = 30 }, _meta.Manager.GetComponentData<CoinData>(coin));

            Click(coin);
            _meta.Frames(6);
            Assert.Equal(0, coins.CalculateEntityCount());
            Assert.Equal(30, _env.NewProvider().ActiveProfile.ProfileWallet.Coins);
            Assert.Equal(0, _env.NewProvider().ActiveProfile.ProfileWallet.UncollectedCoins[(int)MetaBuilding.DuckHouse]);

            // A pigsty costs 4 stars: refused with 3. The house costs 2: built, paid, saved and put up at grade 1.
            Click(Entity(MetaBuilding.PigHouse));
            Assert.True(buildWindow.gameObject.activeSelf);
            Assert.False(buy.Press());
            buildWindow.Hide(true);
            Click(Entity(MetaBuilding.House));
            Assert.True(buy.Press());
            _meta.Frames(6);
            var saved = _env.NewProvider().ActiveProfile;
            Assert.Equal(1, saved.ProfileWallet.Stars);
            Assert.Equal(MetaBuildingGrade.Grade1, saved.ProfileUpgrades.MetaBuildingLevels.GetValue(MetaBuilding.House));
            Assert.Equal("House1(Clone)", Building(MetaBuilding.House).name);
        }

        [Fact]
        public void ShopRaisesALevelBuildingsGradeAtItsPriceKeepsItAndRefusesTheNextWhenDiamondsAreShort()
        {
            _provider.ActiveProfile.ProfileWallet.Diamonds = 60;
            var shop = Go("Shop", _scene, false);
            var slot = Texts(Go("BakerySlot", shop).AddComponent<BuildingUpgradeSlot>(), "_nameLabel", "_priceLabel").Set("_levelBuilding", LevelBuilding.Bakery)
                .Set("_button", Go("Buy", shop).AddComponent<Button>()).Set("_iconSprites", new Sprite[5]).Set("_iconImage", Go("Icon", shop).AddComponent<Image>())
                .Set("_recomended", Go("Recommended", shop)).Set("_stars", Enumerable.Range(0, 4).Select(i => Go("Star", shop)).ToArray());
            slot.Button.onClick.AddListener(slot.Buy);
            var window = shop.AddComponent<BuildingsUpgradeWindow>().Set("_diamondsLabel", Go("Diamonds", shop).AddComponent<TextMeshProUGUI>()).Set("_animationTime", 0.1f);
            var details = Go("Details", _scene, false);
            var buy = Go("Buy", details).AddComponent<Button>();
            var detailsWindow = Texts(details.AddComponent<BuildingUpgradeDetailsWindow>(), "_nameLabel", "_gradeLabel", "_priceLabel", "_mainDescription")
                .Set("_upgradeWindow", window).Set("_buyButton", buy).Set("_icon", Go("Icon", details).AddComponent<Image>()).Set("_producingIcons", new Image[0])
                .Set("_buildingsSprites", Enumed<EnumedArray<Sprite, LevelBuildingGrade>, LevelBuilding>(b => new EnumedArray<Sprite, LevelBuildingGrade>()))
                .Set("_goodsSprites", new EnumedArray<Sprite, LevelBuilding>()).Set("_disabledGoodsSprites", new EnumedArray<Sprite, LevelBuilding>())
                .Set("_producingContainer", Go("Producing", details)).Set("_mainContainer", Go("Main", details)).Set("_animationTime", 0.1f);
            buy.onClick.AddListener(detailsWindow.Buy);
            window.Set("_details", detailsWindow);
            _env.Container.InjectGameObject(shop);
            _env.Container.InjectGameObject(details);

            window.Show();
            Assert.True(slot.Button.Press());
            _meta.Frames(6);
            Assert.True(details.activeSelf);
            Assert.True(buy.Press());
            _meta.Frames(6);
            var saved = _env.NewProvider().ActiveProfile;
            Assert.Equal(40, saved.ProfileWallet.Diamonds);
            Assert.Equal(LevelBuildingGrade.Grade2, saved.ProfileUpgrades.BuildingUpgrades.GetValue(LevelBuilding.Bakery));
            Assert.True(shop.activeSelf);
            Assert.False(slot.Button.Press()); // Grade3 costs 50
        }

        private GameObject Building(MetaBuilding type) => _meta.Manager.GetComponentObject<Transform>(Entity(type)).gameObject;

        private Entity Entity(MetaBuilding type) => _meta.Manager.CreateEntityQuery(typeof(BuildingClickData), typeof(Transform))
            .ToEntityArray(Allocator.Temp).Single(e => _meta.Manager.GetComponentData<BuildingClickData>(e).Type == type
                                                       && !_meta.Manager.HasComponent<MetaBuildingDisappearData>(e));

        private void Click(Entity entity)
        {
            _meta.Manager.AddComponentData(entity, new PointerUpData());
            _meta.Frames(1);
        }

        private static EnumedArray<TValue, TEnum> Enumed<TValue, TEnum>(Func<TEnum, TValue> value) where TEnum : struct, Enum
        {
            var array = new EnumedArray<TValue, TEnum>();
            foreach (TEnum e in Enum.GetValues(typeof(TEnum)))
                array.SetValue(e, value(e));
            return array;
        }

        private static T Texts<T>(T component, params string[] fields) where T : Component
        {
            foreach (var field in fields)
                component.Set(field, Go(field, component.gameObject).AddComponent<TextMeshProUGUI>());
            return component;
        }

        private static GameObject Go(string name, GameObject parent, bool active = true)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            go.SetActive(active);
            return go;
        }

        public void Dispose() => _meta.Dispose();
    }
}
