// The meta scene (main screen, map, calendar of levels, shop and meta windows), built in code as its scene file would load.
using System;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.Calendar;
using FarmFrenzy.MetaMap.MetaMap.MainShop;
using FarmFrenzy.Tutorial;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Builds the meta scene at runtime. Every window and element is created first, so later steps
    /// can give each one references to the others. Each window then gets its child buttons and
    /// labels, its private fields are set by name with Set, and Build.Wire runs on it once its
    /// fields are in place.
    /// </summary>
    public static class MetaScene
    {
        /// <summary>
        /// Number of profile toggles created in the Players group.
        /// </summary>
        private const int PlayerSlots = 5;
        /// <summary>
        /// Number of wallpaper images, each with its own save button.
        /// </summary>
        private const int WallpaperCount = 2;
        /// <summary>
        /// File names passed to the soundtrack window's SaveTrack by the two save buttons.
        /// </summary>
        public const string MainTrack = "MainTheme.ogg";
        public const string GameTrack = "GameTheme.ogg";

        public static void Build()
        {
            // The scene context gets no installers here, unlike the level scene's.
            Host.Build.Go("SceneContext").Add<SceneContext>();
            var camera = Host.Build.Go("Main Camera").At(new Vector3(0f, 40f, -20f));
            camera.tag = "MainCamera";
            camera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
            camera.Add<Camera>();
            camera.Add<FarmFrenzy.CameraRatio>();

            // The controller comes first, so its Awake hides the windows before they wake, as in the scene.
            var controller = Host.Build.Go("MetaMapController").Add<MetaMapController>();
            // ConvertToEntity goes on the same object as MetaBuildingsStartup and is added before
            // it.
            Host.Build.Go("MetaBuildingsStartup").Add<ConvertToEntity>().gameObject.Add<MetaBuildingsStartup>();

            // With a null parent the canvas sits at the scene root, and every element and window
            // below is parented under it.
            var canvas = Host.Build.Ui("Canvas", null);
            canvas.Add<CanvasScaler>();
            var ui = canvas.transform;

            var metaScreenTop = Element<GameUiElement>("MetaScreenTop", ui, GameUiElementAnimation.SlideDown);
            var metaScreenBottom = Element<GameUiElement>("MetaScreenBottom", ui, GameUiElementAnimation.SlideUp);
            var calendar = Window<CalendarWindow>("CalendarWindow", ui, null);
            var mainScreenRect = Element<BlackRect>("MainScreenRect", ui, GameUiElementAnimation.Color);
            var mainScreenTop = Element<GameUiElement>("MainScreenTop", ui, GameUiElementAnimation.SlideDown);
            var mainScreenBottom = Element<GameUiElement>("MainScreenBottom", ui, GameUiElementAnimation.SlideUp);
            var blackRect = Element<BlackRect>("BlackRect", ui, GameUiElementAnimation.Color);
            // The two dimming rects point at each other.
            mainScreenRect.Set("_otherRect", blackRect);
            blackRect.Set("_otherRect", mainScreenRect);
            // Element gives both rects an Image, and here both are tinted black at 60% opacity.
            foreach (var rect in new[] { mainScreenRect, blackRect })
                rect.GetComponent<Image>().color = new Color(0f, 0f, 0f, 0.6f);

            // Every window from here on shares blackRect as its backdrop.
            var profiles = Window<ProfilesWindow>("ProfilesWindow", ui, blackRect);
            var settings = Window<SettingsWindow>("SettingsWindow", ui, blackRect);
            var extras = Window<GameWindow>("ExtrasWindow", ui, blackRect);
            var guides = Window<Guide>("Guides", ui, blackRect);
            var soundtrack = Window<Soundtrack>("SoundtrackWindow", ui, blackRect);
            var wallpapers = Window<Wallpapers>("WallpapersWindow", ui, blackRect);
            var newPlayer = Window<PlayerNameWindow>("NewPlayerWindow", ui, blackRect);
            var buildWindow = Window<MetaBuildingBuildWindow>("MetaBuildingBuildWindow", ui, blackRect);
            var mainUpgrade = Window<MetaMainBuildingUpgradeWindow>("MetaMainBuildingUpgradeWindow", ui, blackRect);
            var animalUpgrade = Window<MetaAnimalBuildingUpgradeWindow>("MetaAnimalBuildingUpgradeWindow", ui, blackRect);
            var shop = Window<BuildingsUpgradeWindow>("BuildingsUpgradeWindow", ui, blackRect);
            var details = Window<BuildingUpgradeDetailsWindow>("BuildingUpgradeDetailsWindow", ui, blackRect);
            var confirmation = Window<ConfirmationWindow>("ConfirmationWindow", ui, blackRect);
            // A second ConfirmationWindow instance, which the controller holds as its exit
            // confirmation.
            var confirmationExit = Window<ConfirmationWindow>("ConfirmationExitWindow", ui, blackRect);
            // Resolved from the project container, so LevelsList must already be bound there. Its
            // LevelsCount sizes the calendar items and the guide screens.
            var levels = ProjectContext.Instance.Container.Resolve<LevelsList>();

            // The map's top and bottom bars: wallet figures, the small calendar, back to the main screen, the shop.
            var resources = Host.Build.Ui("MetaMapResourcesPanel", metaScreenTop.transform).Add<MetaMapResourcesPanel>();
            // Each label's object name comes from its field name. For example, "_starsLabel" drops
            // the underscore and capitalises 's', giving "StarsLabel".
            foreach (var label in new[] { "_starsLabel", "_coinsLabel", "_vegetablesLabel", "_purpleLabel", "_diamondsLabel" })
                resources.Set(label, Host.Build.Text(char.ToUpper(label[1]) + label.Substring(2), resources.transform));
            // One weather icon for each LevelWeather value.
            var smallCalendar = Host.Build.Ui("SmallCalendar", metaScreenTop.transform).Add<SmallCalendar>()
                .Set("_weatherIcons", Sprites(Enum.GetValues(typeof(LevelWeather)).Length));
            smallCalendar.Set("_dayLabel", Host.Build.Text("DayLabel", smallCalendar.transform))
                .Set("_weatherIcon", Host.Build.Ui("WeatherIcon", smallCalendar.transform).Add<Image>());
            Host.Build.Button("MetaToMain", metaScreenTop.transform, controller.MetaToMain);
            Host.Build.Button("Calendar", metaScreenBottom.transform, calendar.Show);
            // The shop button's object is kept so the controller can be given it as _shopButton.
            var shopButton = Host.Build.Button("Shop", metaScreenBottom.transform, shop.Show).gameObject;
            Host.Build.Button("ExitMeta", metaScreenBottom.transform, controller.ExitMeta);

            // The main screen: greeting, achievements, play, profiles, settings, extras, exit.
            var playerName = Host.Build.Ui("PlayerName", mainScreenTop.transform).Add<PlayerName>();
            playerName.Set("_label", Host.Build.Text("Label", playerName.transform));
            Host.Build.Button("ShowNewPlayer", mainScreenTop.transform, controller.ShowNewPlayer);
            var achievementButton = Host.Build.Button("ShowAchievements", mainScreenTop.transform, controller.ShowAchievements);
            // The achievements button also carries an AchievementButton whose _mark is a child
            // Image.
            Host.Build.Wire(achievementButton.gameObject.Add<AchievementButton>()
                .Set("_mark", Host.Build.Ui("Mark", achievementButton.transform).Add<Image>()));
            Host.Build.Button("MainToMeta", mainScreenBottom.transform, controller.MainToMeta);
            Host.Build.Button("Profiles", mainScreenBottom.transform, profiles.Show);
            Host.Build.Button("Settings", mainScreenBottom.transform, settings.Show);
            Host.Build.Button("Extras", mainScreenBottom.transform, extras.Show);
            // Only the exit-game button carries PCFeature.
            Host.Build.Button("ExitGame", mainScreenBottom.transform, controller.ExitGame).gameObject.Add<PCFeature>();

            // The calendar: one item a level, scrolled a season at a time; a locked level has no button.
            var items = new CalendarWindowItem[levels.LevelsCount];
            // One calendar item per level, named Item1 through ItemN.
            for (var i = 0; i < items.Length; i++)
                items[i] = CalendarItem("Item" + (i + 1), calendar.transform);
            calendar.Set("_blackRect", blackRect)
                .Set("_metaMapController", controller)
                .Set("_smallCalendar", smallCalendar)
                .Set("_leftButton", Host.Build.Button("ScrollLeft", calendar.transform, calendar.ScrollLeft))
                .Set("_rightButton", Host.Build.Button("ScrollRight", calendar.transform, calendar.ScrollRight))
                .Set("_items", items);
            // The play button stays out of the calendar's fields and calls the controller
            // directly.
            Host.Build.Button("PlayLevel", calendar.transform, controller.PlayLevel);
            // The close button is added before Wire, so it is already a child when the calendar is
            // wired.
            Close(calendar, calendar.Hide);
            Host.Build.Wire(calendar);

            // Profiles: a toggle a player in one group, add, delete, choose.
            var group = Host.Build.Ui("Players", profiles.transform).Add<ToggleGroup>();
            // Each of the five toggles joins the one ToggleGroup and has a Name text child; the
            // profiles window gets the toggles' objects.
            var playerStrings = new GameObject[PlayerSlots];
            for (var i = 0; i < playerStrings.Length; i++)
            {
                var toggle = Host.Build.Ui("Player" + (i + 1), group.transform).Add<Toggle>().Set("_group", group);
                Host.Build.Text("Name", toggle.transform);
                playerStrings[i] = toggle.gameObject;
            }

            profiles.Set("_playerStrings", playerStrings)
                .Set("_addPlayer", Host.Build.Button("AddPlayer", profiles.transform, profiles.AddPlayer))
                .Set("_deletePlayer", Host.Build.Button("DeleteSelectedPlayer", profiles.transform, profiles.DeleteSelectedPlayer))
                .Set("_toggleGroup", group)
                .Set("_playerNameWindow", newPlayer)
                .Set("_confirmationWindow", confirmation);
            Close(profiles, profiles.Hide);
            Host.Build.Wire(profiles);

            // The new player's name: the field's changes call OnInputChange, OK creates the profile.
            var input = Host.Build.Ui("InputField", newPlayer.transform).Add<TMP_InputField>();
            // OnInputChange takes no argument, so the field's new text is not passed to it.
            input.onValueChanged.AddPersistentListener(newPlayer.OnInputChange);
            var cancel = Host.Build.Button("Cancel", newPlayer.transform, newPlayer.Cancel);
            cancel.gameObject.Add<EscapeButton>();
            newPlayer.Set("_inputField", input)
                .Set("_okButton", Host.Build.Button("Ok", newPlayer.transform, newPlayer.Ok))
                .Set("_cancelButton", cancel)
                .Set("_playerName", playerName);
            Host.Build.Wire(newPlayer);

            // Settings: two sliders and three toggles, each calling its handler when moved.
            settings.Set("_musicSlider", Slider("MusicSlider", settings.transform, settings.OnMusicSliderChanged))
                .Set("_soundsSlider", Slider("SoundsSlider", settings.transform, settings.OnSoundsSliderChanged))
                .Set("_fullscreenToggle", Toggle("FullscreenToggle", settings.transform, settings.OnFullscreenChanged))
                .Set("_cursorToggle", Toggle("CursorToggle", settings.transform, settings.OnCursorChanged))
                .Set("_tutorialToggle", Toggle("TutorialToggle", settings.transform, settings.OnTutorialChanged));
            // The settings title is localized by the "ui_settings" key.
            Host.Build.Text("Title", settings.transform).gameObject.Add<LocalizedTextMesh>().Set("_localizationKey", "ui_settings");
            Close(settings, settings.Hide);
            Host.Build.Wire(settings);

            // Extras: guides, soundtrack, wallpapers and credits.
            var openGuides = Host.Build.Button("Guides", extras.transform, extras.Hide);
            openGuides.onClick.AddPersistentListener(guides.Show);
            Host.Build.Button("Soundtrack", extras.transform, soundtrack.Show);
            Host.Build.Button("Wallpapers", extras.transform, wallpapers.Show);
            Host.Build.Button("ShowCredits", extras.transform, controller.ShowCredits);
            Close(extras, extras.Hide);
            Host.Build.Wire(extras);

            // The prefab for a guide's level entry: a Button with a TextMeshProUGUI. The guides
            // get one screen sprite per level.
            var guidePrefab = Host.Build.Prefab("GuideLevel", true);
            guidePrefab.Add<Button>();
            guidePrefab.Add<TextMeshProUGUI>();
            guides.Set("_screens", Sprites(levels.LevelsCount)).Set("_levelPrefab", guidePrefab);
            // The guides close through the controller's HideGuides rather than Close, and Escape
            // also presses this button.
            Host.Build.Button("HideGuides", guides.transform, controller.HideGuides).gameObject.Add<EscapeButton>();
            Host.Build.Wire(guides);

            // ArgButton adds a runtime listener, so a lambda can pass the argument.
            // PlayTrack(true) plays the main track and PlayTrack(false) the game track.
            var mainTrack = ArgButton("MainTrack", soundtrack.transform, () => soundtrack.PlayTrack(true));
            var gameTrack = ArgButton("GameTrack", soundtrack.transform, () => soundtrack.PlayTrack(false));
            ArgButton("SaveMainTrack", soundtrack.transform, () => soundtrack.SaveTrack(MainTrack));
            ArgButton("SaveGameTrack", soundtrack.transform, () => soundtrack.SaveTrack(GameTrack));
            // The two play buttons are handed to the soundtrack window, along with the extras
            // window.
            soundtrack.Set("_extrasMenu", extras).Set("_mainTrack", mainTrack).Set("_gameTrack", gameTrack);
            Close(soundtrack, soundtrack.Hide);
            Host.Build.Wire(soundtrack);

            var wallpaperImages = new Image[WallpaperCount];
            for (var i = 0; i < wallpaperImages.Length; i++)
            {
                // The copy gives each lambda its own value. Without it, both lambdas would capture
                // the shared loop variable, which is 2 after the loop, and both buttons would call
                // SaveWallpaper(2).
                var index = i;
                wallpaperImages[i] = Host.Build.Ui("Wallpaper" + (i + 1), wallpapers.transform).Add<Image>();
                ArgButton("SaveWallpaper" + (i + 1), wallpapers.transform, () => wallpapers.SaveWallpaper(index));
            }

            wallpapers.Set("_extrasMenu", extras).Set("_images", wallpaperImages);
            Close(wallpapers, wallpapers.Hide);
            Host.Build.Wire(wallpapers);

            // Meta buildings' windows: build, upgrade, buy an animal; each pays from the wallet shown on the panel.
            buildWindow.Set("_metaMapResourcesPanel", resources)
                .Set("_buyButton", Host.Build.Button("Buy", buildWindow.transform, buildWindow.Buy));
            Close(buildWindow, buildWindow.Hide);
            Host.Build.Wire(buildWindow);
            // The upgrade button is both the window's _upgradeButton and its _upgradeContainer,
            // and the price and income labels are its children.
            var mainUpgradeButton = Host.Build.Button("BuyUpgrade", mainUpgrade.transform, mainUpgrade.BuyUpgrade);
            mainUpgrade.Set("_metaMapResourcesPanel", resources)
                .Set("_upgradeButton", mainUpgradeButton)
                .Set("_upgradeContainer", mainUpgradeButton.gameObject)
                .Set("_upgradePriceLabel", Host.Build.Text("UpgradePriceLabel", mainUpgradeButton.transform))
                .Set("_upgradeIncomeLabel", Host.Build.Text("UpgradeIncomeLabel", mainUpgradeButton.transform));
            Close(mainUpgrade, mainUpgrade.Hide);
            Host.Build.Wire(mainUpgrade);
            var animalUpgradeButton = Host.Build.Button("BuyUpgrade", animalUpgrade.transform, animalUpgrade.BuyUpgrade);
            // One big sprite and one small sprite for each MetaBuilding, named after the building,
            // for example with the suffix "Big".
            animalUpgrade.Set("_metaMapResourcesPanel", resources)
                .Set("_animalBigSprites", Host.Build.Enumed<Sprite, MetaBuilding>(b => Host.Build.BlankSprite(b + "Big")))
                .Set("_animalSmallSprites", Host.Build.Enumed<Sprite, MetaBuilding>(b => Host.Build.BlankSprite(b + "Small")))
                .Set("_buyAnimalButton", Host.Build.Button("BuyAnimal", animalUpgrade.transform, animalUpgrade.BuyAnimal))
                .Set("_upgradeButton", animalUpgradeButton)
                .Set("_upgradeContainer", animalUpgradeButton.gameObject);
            foreach (var label in new[] { "_upgradeOldAnimalsLabel", "_upgradeOldIncomeLabel", "_upgradeNewAnimalsLabel", "_upgradeNewIncomeLabel", "_upgradePriceLabel" })
                animalUpgrade.Set(label, Host.Build.Text(char.ToUpper(label[1]) + label.Substring(2), animalUpgradeButton.transform));
            Close(animalUpgrade, animalUpgrade.Hide);
            Host.Build.Wire(animalUpgrade);

            // The shop of level-building upgrades: a slot a building, and the details window that buys.
            for (var b = LevelBuilding.WaterPump; b <= LevelBuilding.BearCage; b++)
                UpgradeSlot(b, shop.transform);
            shop.Set("_details", details);
            Close(shop, shop.Hide);
            Host.Build.Wire(shop);
            var producingContainer = Host.Build.Ui("ProducingContainer", details.transform);
            // One producing icon for each LevelBuildingGrade value.
            var producingIcons = new Image[Enum.GetValues(typeof(LevelBuildingGrade)).Length];
            for (var i = 0; i < producingIcons.Length; i++)
                producingIcons[i] = Host.Build.Ui("ProducingIcon" + (i + 1), producingContainer.transform).Add<Image>();
            var mainContainer = Host.Build.Ui("MainContainer", details.transform);
            // The building sprites nest grade arrays inside building arrays. Each sprite is named
            // building then grade, so the Bakery's Grade2 sprite is "BakeryGrade2".
            details.Set("_upgradeWindow", shop)
                .Set("_producingContainer", producingContainer)
                .Set("_mainContainer", mainContainer)
                .Set("_mainDescription", Host.Build.Text("MainDescription", mainContainer.transform))
                .Set("_buyButton", Host.Build.Button("Buy", details.transform, details.Buy))
                .Set("_producingIcons", producingIcons)
                .Set("_buildingsSprites", Host.Build.Enumed<EnumedArray<Sprite, LevelBuildingGrade>, LevelBuilding>(b =>
                    Host.Build.Enumed<Sprite, LevelBuildingGrade>(g => Host.Build.BlankSprite($"{b}{g}"))))
                .Set("_goodsSprites", Host.Build.Enumed<Sprite, LevelBuilding>(b => Host.Build.BlankSprite(b + "Goods")))
                .Set("_disabledGoodsSprites", Host.Build.Enumed<Sprite, LevelBuilding>(b => Host.Build.BlankSprite(b + "GoodsDisabled")));
            Close(details, details.Hide);
            Host.Build.Wire(details);

            // Both confirmation windows are wired with only the black rect set from Window, and
            // neither gets a close button here.
            Host.Build.Wire(confirmation);
            Host.Build.Wire(confirmationExit);

            // The controller gets every window and bar. Two of the keys, metaAnimalUpgradeWindow
            // and metaMainUpgradeWindow, carry no underscore and are passed exactly as written.
            controller.Set("_mainScreenRect", mainScreenRect)
                .Set("_blackRect", blackRect)
                .Set("_mainScreenTop", mainScreenTop)
                .Set("_mainScreenBottom", mainScreenBottom)
                .Set("_metaScreenTop", metaScreenTop)
                .Set("_metaScreenBottom", metaScreenBottom)
                .Set("_profilesWindow", profiles)
                .Set("_settingsWindow", settings)
                .Set("_extrasWindow", extras)
                .Set("_soundtrackWindow", soundtrack)
                .Set("_wallpapersWindow", wallpapers)
                .Set("_newPlayerWindow", newPlayer)
                .Set("_shopButton", shopButton)
                .Set("_guides", guides)
                .Set("metaAnimalUpgradeWindow", animalUpgrade)
                .Set("metaMainUpgradeWindow", mainUpgrade)
                .Set("_metaBuildWindow", buildWindow)
                .Set("_mainShopWindow", shop)
                .Set("_buildingUpgradeDetailsWindow", details)
                .Set("_confirmationWindow", confirmation)
                .Set("_confirmationExitWindow", confirmationExit)
                .Set("_calendarWindow", calendar);
            Host.Build.Wire(controller);

            // The achievements window is built with Element rather than Window, so it gets the
            // Scale animation and no black rect. The controller is given no reference to it.
            Host.Build.Wire(Element<AchievementsWindow>("AchievementsWindow", ui));
            TutorialWindow(ui);

            // The map's tutorial steps that six days can reach (those of day 25 on read results this list doesn't have).
            var tutorials = Host.Build.Go("Tutorials");
            tutorials.Add<TutorialMeta1>();
            tutorials.Add<TutorialMeta2>();
            tutorials.Add<TutorialMeta3>();
            tutorials.Add<TutorialMeta4>();
            tutorials.Add<TutorialMeta5>();
            tutorials.Add<TutorialPurpleStars>();
        }

        /// <summary>
        /// An item has three star images and a button that calls the item's own OnClick.
        /// </summary>
        private static CalendarWindowItem CalendarItem(string name, Transform parent)
        {
            var item = Host.Build.Ui(name, parent).Add<CalendarWindowItem>();
            var stars = new RectTransform[3];
            for (var i = 0; i < stars.Length; i++)
                stars[i] = (RectTransform)Host.Build.Ui("Star" + (i + 1), item.transform).Add<Image>().transform;
            item.Set("_button", Host.Build.Button("OnClick", item.transform, item.OnClick)).Set("_stars", stars);
            return Host.Build.Wire(item);
        }

        /// <summary>
        /// A shop slot is tied to one building. It gets one star object fewer than there are
        /// grades, and one icon sprite per grade.
        /// </summary>
        private static void UpgradeSlot(LevelBuilding building, Transform parent)
        {
            var slot = Host.Build.Ui(building + "Slot", parent).Add<BuildingUpgradeSlot>();
            var stars = new GameObject[Enum.GetValues(typeof(LevelBuildingGrade)).Length - 1];
            for (var i = 0; i < stars.Length; i++)
                stars[i] = Host.Build.Ui("Star" + (i + 1), slot.transform);
            slot.Set("_levelBuilding", building)
                .Set("_button", Host.Build.Button("Buy", slot.transform, slot.Buy))
                .Set("_iconSprites", Sprites(Enum.GetValues(typeof(LevelBuildingGrade)).Length))
                .Set("_stars", stars);
            Host.Build.Wire(slot);
        }

        /// <summary>
        /// The arrow prefab scales in over 0.25 s. The close control is a GameUiElement with a
        /// Button, and the window keeps that element's Image, which Element adds first.
        /// </summary>
        private static void TutorialWindow(Transform ui)
        {
            var arrow = Host.Build.Prefab("TutorialArrow", true);
            arrow.Add<Image>();
            arrow.Add<GameUiElement>().Set("_animationTime", 0.25f).Set("_animationType", GameUiElementAnimation.Scale);
            var window = Host.Build.Ui("TutorialWindow", ui).Add<TutorialWindow>();
            var close = Element<GameUiElement>("CloseButton", window.transform);
            close.gameObject.Add<Button>();
            var cloud = Element<GameUiElement>("Cloud", window.transform);
            window.Set("_arrowPrefab", arrow)
                .Set("_closeButtonImage", close.GetComponent<Image>())
                .Set("_cloud", cloud)
                .Set("_arrowImage", Host.Build.Ui("ArrowImage", cloud.transform).Add<Image>())
                .Set("_label", Host.Build.Text("Label", cloud.transform));
            Host.Build.Wire(window);
        }

        // A UI element with its show/hide animation, as the scene's elements have.
        public static T Element<T>(string name, Transform parent, GameUiElementAnimation animation = GameUiElementAnimation.Scale) where T : GameUiElement
        {
            var go = Host.Build.Ui(name, parent);
            go.Add<Image>();
            return go.Add<T>().Set("_animationTime", 0.25f).Set("_animationType", animation);
        }

        /// <summary>
        /// A window is an element with the default Scale animation plus the given black rect, which
        /// may be null.
        /// </summary>
        private static T Window<T>(string name, Transform parent, BlackRect blackRect) where T : GameWindow =>
            Element<T>(name, parent).Set("_blackRect", blackRect);

        // The window's close button ("Hide"), which Escape presses too.
        private static void Close(GameWindow window, UnityAction hide) =>
            Host.Build.Button("Hide", window.transform, hide).gameObject.Add<EscapeButton>();

        // A button whose click passes an argument, wired to the method the scene calls with it.
        private static Button ArgButton(string name, Transform parent, UnityAction onClick)
        {
            // The listener is added at runtime, unlike the persistent ones on the sliders and
            // toggles.
            var go = Host.Build.Ui(name, parent);
            go.Add<Image>();
            var button = go.Add<Button>();
            button.onClick.AddListener(onClick);
            return button;
        }

        private static Slider Slider(string name, Transform parent, UnityAction onChanged)
        {
            var slider = Host.Build.Ui(name, parent).Add<Slider>();
            // The handler takes no argument, so the slider's value is not passed to it.
            slider.onValueChanged.AddPersistentListener(onChanged);
            return slider;
        }

        private static Toggle Toggle(string name, Transform parent, UnityAction onChanged)
        {
            var toggle = Host.Build.Ui(name, parent).Add<Toggle>();
            toggle.onValueChanged.AddPersistentListener(onChanged);
            return toggle;
        }

        /// <summary>
        /// Blank sprites are named "blank0" up to count − 1, and a count of 0 gives an empty array.
        /// </summary>
        public static Sprite[] Sprites(int count)
        {
            var sprites = new Sprite[count];
            for (var i = 0; i < count; i++)
                sprites[i] = Host.Build.BlankSprite("blank" + i);
            return sprites;
        }
    }
}
