// The level scene's UI, built in code as the scene file holds it: the LevelUiController with its panels and windows
// (briefing, pause, settings, guide, wiki, confirmation, car and plane delivery, level complete), the goal slots, the
// animal and building buttons, the building and delivery info converted to entities, and the tutorial window.
using System;
using System.Linq;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level.UI.Main;
using FarmFrenzy.LevelUI;
using FarmFrenzy.LevelUI.AnimalsPanel;
using FarmFrenzy.LevelUI.Briefing;
using FarmFrenzy.LevelUI.Delivery;
using FarmFrenzy.LevelUI.Delivery.Car;
using FarmFrenzy.LevelUI.Delivery.Plane;
using FarmFrenzy.LevelUI.Goals;
using FarmFrenzy.LevelUI.LevelComplete;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using FarmFrenzy.LevelUI.LevelObjects.WaterPump;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.Tutorial;
using FarmFrenzy.UI;
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Builds the level's whole UI under one canvas root at load, gives each window and panel to
    /// the LevelUiController, then finishes every element the same way. Create calls the private
    /// builders in turn; each makes named UI children, adds the game's component and fills its
    /// fields through Set, and most then go through Wire or Wired. Objects the ECS side reads get
    /// ConvertToEntity in convert-and-inject mode. Windows are split between two linked black
    /// rects: briefing, car, plane and win get the first, and pause, settings, guide, wiki and
    /// confirmation get the second. Call order matters: the children that Escape, Move and Unbutton
    /// find by name must already exist, Move runs before Escape, and the closing loops style every
    /// element and add click sound to every button still under the root.
    /// </summary>
    public static class LevelUi
    {
        /// <summary>
        /// Both the top panel's goal slots and the briefing goals use this count, so indices 0 to 3
        /// and names Goal1 to Goal4 line up between them.
        /// </summary>
        private const int GoalSlots = 4;
        /// <summary>
        /// 4 pages of 6 slots give 24 sell slots, named SellSlot1 to SellSlot24 in page order.
        /// </summary>
        private const int SellPages = 4;
        private const int SellSlotsPerPage = 6;
        /// <summary>
        /// The car and the plane each get this many carried-goods slots, CarSlot1 to CarSlot8 and
        /// PlaneSlot1 to PlaneSlot8.
        /// </summary>
        private const int DeliverySlots = 8;
        private const int PlaneGoodsSlots = 6;
        /// <summary>
        /// The number of need icons on each producer help mark, Need1 to Need3.
        /// </summary>
        private const int NeedIcons = 3;
        private const int WikiPages = 3;
        private const int TapeSprites = 4;
        /// <summary>
        /// Order sizes by button index: index 0 orders 1 and index 1 orders 10. The plane window
        /// gets a copy of this array.
        /// </summary>
        private static readonly int[] PlaneOrderCounts = { 1, 10 };

        /// <summary>
        /// Built once and kept in statics, so each later Create reuses the same prefab and skips
        /// its setup.
        /// </summary>
        private static GameObject _arrowPrefab;
        private static GameObject _guideLevelPrefab;

        public static void Create()
        {
            // A parentless canvas root. Every window, panel and counter below is created under it,
            // and the closing GetComponentsInChildren loops rely on that.
            var root = Build.Ui("LevelUi", null);
            root.Add<CanvasScaler>();
            var controller = root.Add<LevelUiController>();
            // Two dark rects that point at each other through _otherRect. Each window below is
            // given one or the other.
            var shade = Shade("BlackRect", root.transform);
            var shade2 = Shade("BlackRect2", root.transform);
            shade.Set("_otherRect", shade2);
            shade2.Set("_otherRect", shade);

            // The pause window comes first because the top panel's Menu button is bound to
            // pause.Show.
            var pause = Window<GameWindow>("PauseWindow", root.transform, shade2);
            var topPanel = TopPanel(root.transform, pause);
            var bottomPanel = BottomPanel(root.transform);
            var levelObjects = LevelObjects(root.transform);
            var briefing = Briefing(root.transform, shade, controller);
            var settings = Settings(root.transform, shade2);
            var guide = Guide(root.transform, shade2);
            var wiki = Wiki(root.transform, shade2);
            var confirmation = Window<ConfirmationWindow>("ConfirmationWindow", root.transform, shade2);
            // Escape looks for a child named Cancel on the next line, so that child must exist
            // once Wire has run.
            Build.Wire(confirmation);
            Escape(confirmation.transform, "Cancel");
            var car = CarWindow(root.transform, shade);
            var plane = PlaneWindow(root.transform, shade);
            var win = CompleteWindow(root.transform, shade);
            // Pause is wired late, after the other windows. Its child named Hide must exist for
            // the Escape call that follows.
            Build.Wire(pause);
            Escape(pause.transform, "Hide");

            // Every window and panel built above goes into the controller's fields in one chain,
            // so this must come after all the builders.
            controller.Set("_blackRect", shade).Set("_blackRect2", shade2).Set("_briefingWindow", briefing)
                .Set("_topPanel", topPanel).Set("_bottomPanel", bottomPanel).Set("_levelObjectsUi", levelObjects)
                .Set("_settingsWindow", settings).Set("_wikiWindow", wiki).Set("_confirmationWindow", confirmation)
                .Set("_carWindow", car).Set("_planeWindow", plane).Set("_pauseWindow", pause).Set("_winWindow", win)
                .Set("_guideWindow", guide);
            Build.Wire(controller);
            // The controller's methods are called by the buttons of the windows they belong to, or by code.
            Move(root.transform, pause.transform, "OpenSettings", "OpenGuide", "OpenWiki", "Restart", "ExitToTheMap");
            Move(root.transform, settings.transform, "CloseSettings");
            Move(root.transform, guide.transform, "CloseGuide");
            Move(root.transform, wiki.transform, "CloseWiki");
            Move(root.transform, win.transform, "CompleteNext", "CompleteRestart");
            // ShowUi, ReloadLevel and LoadMap are left with no button under the root.
            Unbutton(controller, "ShowUi", "ReloadLevel", "LoadMap");
            // These Escape calls find CloseSettings and the others inside their windows only
            // because Move has already put them there.
            Escape(settings.transform, "CloseSettings");
            Escape(guide.transform, "CloseGuide");
            Escape(wiki.transform, "CloseWiki");

            TutorialWindow(root.transform);
            // The frame counter's label, an entity that FpsCounterSystem writes to.
            var fps = Build.Text("FpsCounter", root.transform).gameObject;
            // The label becomes an entity with FpsCounterData through convert-and-inject, so the
            // GameObject and its text stay in place.
            fps.Add<GeneratedAuthoringComponent<FarmFrenzy.LevelUI.FPSCounter.FpsCounterData>>();
            Convert(fps);
            // The animals counter's label, which AnimalCounterSystem writes to.
            var animals = Build.Text("AnimalCounter", root.transform).gameObject;
            animals.Add<GeneratedAuthoringComponent<FarmFrenzy.LevelUI.AnimalCounter.AnimalCounterData>>();
            Convert(animals);

            // The true argument includes inactive objects, so windows that start hidden are styled
            // too.
            foreach (var element in root.GetComponentsInChildren<GameUiElement>(true))
                Animated(element);
            // Every button under the root, active or not, gets its own AudioSource with the Click
            // clip, not playing on awake, and a ButtonAudio beside it.
            foreach (var button in root.GetComponentsInChildren<Button>(true))
            {
                var click = button.gameObject.Add<AudioSource>();
                click.playOnAwake = false;
                click.clip = Build.BlankClip("Click");
                button.gameObject.Add<ButtonAudio>();
            }
        }

        private static GameUiElement TopPanel(Transform parent, GameWindow pause)
        {
            var panel = Element<GameUiElement>("TopPanel", parent);
            var timer = Element<LevelTimer>("LevelTimer", panel.transform);
            // The timer's three star marks are its own children, and each is a GameUiElement.
            timer.Set("_stars", Element<GameUiElement>("Stars", timer.transform))
                .Set("_purpleStar", Element<GameUiElement>("PurpleStar", timer.transform))
                .Set("_star3", Element<GameUiElement>("Star3", timer.transform));
            Build.Wire(timer);
            Build.Ui("LevelMoney", panel.transform).Wired<LevelMoney>();
            // Goal slots get Index 0 to 3 in order, each with an Image, and each is converted to
            // an entity.
            for (var i = 0; i < GoalSlots; i++)
            {
                var goal = Build.Ui("Goal" + (i + 1), panel.transform);
                goal.Add<Image>();
                goal.Wired<LevelGoalUi>().Index = i;
                Convert(goal);
            }

            Build.Button("Menu", panel.transform, pause.Show);
            // The bar and texts stand in the content, so they hide with it when the car or plane is back.
            var carInfo = Build.Ui("CarDeliveryInfo", panel.transform);
            var carContent = Element<GameUiElement>("Content", carInfo.transform);
            carInfo.Add<CarDeliveryInfo>().Set("_content", carContent).Set("_bar", Build.Ui("Bar", carContent.transform).Add<Image>())
                .Set("_etaText", Build.Text("EtaText", carContent.transform)).Set("_moneyText", Build.Text("MoneyText", carContent.transform));
            // Convert-and-inject keeps the GameObject and its CarDeliveryInfo alongside the
            // entity, and the same holds for the plane info below.
            Convert(carInfo);
            var planeInfo = Build.Ui("PlaneDeliveryInfo", panel.transform);
            var planeContent = Element<GameUiElement>("Content", planeInfo.transform);
            planeInfo.Add<PlaneDeliveryInfo>().Set("_content", planeContent).Set("_bar", Build.Ui("Bar", planeContent.transform).Add<Image>())
                .Set("_etaText", Build.Text("EtaText", planeContent.transform));
            Convert(planeInfo);
            return panel;
        }

        // One button per animal the game knows; the ones the level doesn't sell remove themselves.
        private static GameUiElement BottomPanel(Transform parent)
        {
            var panel = Element<GameUiElement>("BottomPanel", parent);
            foreach (LevelAnimal animal in Enum.GetValues(typeof(LevelAnimal)))
            {
                var go = Build.Ui("Buy" + animal, panel.transform);
                go.Add<Image>();
                var buy = go.Add<BuyAnimalButton>().Set("_animal", animal);
                // Each button's click calls BuyAnimal on the BuyAnimalButton next to it, which was
                // set up with its own animal.
                go.Add<Button>().onClick.AddPersistentListener(buy.BuyAnimal);
                Build.Text("Price", go.transform);
            }

            return panel;
        }

        // The UI over each building slot: buy/upgrade buttons, and over producer slots the help, progress, health and
        // damage marks; the water pump's level and price over its slot.
        private static GameUiElement LevelObjects(Transform parent)
        {
            var panel = Element<GameUiElement>("LevelObjectsUi", parent);
            foreach (LevelBuildingSlot slot in Enum.GetValues(typeof(LevelBuildingSlot)))
            {
                // The grass field slot gets no UI of its own.
                if (slot == LevelBuildingSlot.GrassField) continue;
                var slotUi = Build.Ui(slot.ToString(), panel.transform);
                slotUi.Add<ProducerBuildingUiSlot>().Set("_buildingSlotIndex", slot);
                // Every remaining slot gets one button per ProducerBuildingButtonType value, each
                // with a Price label, and each press goes to its own ProducerBuildingButton.
                foreach (ProducerBuildingButtonType type in Enum.GetValues(typeof(ProducerBuildingButtonType)))
                {
                    var go = Build.Ui(type.ToString(), slotUi.transform);
                    go.Add<Image>();
                    var buildingButton = go.Add<ProducerBuildingButton>().Set("_type", type);
                    go.Add<Button>().onClick.AddPersistentListener(buildingButton.Press);
                    Build.Text("Price", go.transform);
                }

                // Only the pump slot gets the water level mark and the price. The level entity is
                // authored with LevelRatePerSecond 1.
                if (slot == LevelBuildingSlot.WaterPumpSlot)
                {
                    var pump = Build.Ui("WaterPumpUi", slotUi.transform);
                    pump.Add<WaterPumpUIDisabler>();
                    var level = Build.Ui("WaterLevel", pump.transform);
                    level.Add<Image>();
                    level.Add<GeneratedAuthoringComponent<WaterPumpUiLevelData>>().Value = new WaterPumpUiLevelData { LevelRatePerSecond = 1f };
                    Convert(level);
                    Build.Ui("Price", pump.transform).Wired<WaterPumpPrice>();
                }

                // The comparison uses the enum's underlying values, so only slots whose value is
                // at least BuildingSlot1 go on to the producer marks.
                if (slot < LevelBuildingSlot.BuildingSlot1) continue;
                var help = Element<ProducerBuildingHelpUi>("HelpUi", slotUi.transform);
                var needList = Element<GameUiElement>("NeedList", help.transform);
                // Need1 to Need3 are made under NeedList and passed in that order.
                help.Set("_needList", needList)
                    .Set("_needIcons", Enumerable.Range(1, NeedIcons).Select(i => Build.Ui("Need" + i, needList.transform).Add<Image>()).ToArray())
                    .Set("_gradeLabel", Build.Text("Grade", help.transform))
                    .Set("_producedIcon", Build.Ui("ProducedIcon", help.transform).Add<Image>());
                Convert(help.gameObject);
                Convert(Build.Ui("WorkProgress", slotUi.transform).Wired<ProducerBuildingWorkProgress>().gameObject);
                Convert(Build.Ui("HealthUi", slotUi.transform).Wired<ProducerBuildingHealthUi>().gameObject);
                Convert(Element<ProducerBuildingDamagedUi>("DamagedUi", slotUi.transform).gameObject);
            }

            return panel;
        }

        private static BriefingWindow Briefing(Transform parent, BlackRect shade, LevelUiController controller)
        {
            // Briefing gets the first black rect, and it gets the controller back through
            // _levelUiController.
            var briefing = Window<BriefingWindow>("BriefingWindow", parent, shade);
            var goals = new BriefingGoal[GoalSlots];
            for (var i = 0; i < GoalSlots; i++)
            {
                goals[i] = Build.Ui("Goal" + (i + 1), briefing.transform).Add<BriefingGoal>();
                var content = Build.Ui("Content", goals[i].transform);
                goals[i].Set("_content", content)
                    .Set("_goalIcon", Build.Ui("GoalIcon", content.transform).Add<Image>())
                    .Set("_goalBackground", Build.Ui("GoalBackground", content.transform).Add<Image>())
                    .Set("_goalDescription", Build.Text("GoalDescription", content.transform));
                Build.Wire(goals[i]);
                // Each goal's content is switched off only after Wire has run on the goal.
                content.SetActive(false);
            }

            var icons = Build.Ui("WeatherIcons", briefing.transform);
            // One inactive child per LevelWeather name. Enum.GetNames lists the names in order of
            // their values, so array index follows that order.
            var weatherIcons = Enum.GetNames(typeof(LevelWeather)).Select(w => Build.Ui(w, icons.transform)).ToArray();
            foreach (var icon in weatherIcons)
                icon.SetActive(false);
            briefing.Set("_levelUiController", controller).Set("_goals", goals).Set("_weatherIcons", weatherIcons);
            Build.Wire(briefing);
            return briefing;
        }

        private static SettingsWindow Settings(Transform parent, BlackRect shade)
        {
            var settings = Window<SettingsWindow>("SettingsWindow", parent, shade);
            Build.Wire(settings);
            // The five children named after the handlers are removed, then the sliders and toggles
            // are bound to the same handlers. The Get casts need those fields to be filled by this
            // point, or the member access throws.
            Unbutton(settings, "OnMusicSliderChanged", "OnSoundsSliderChanged", "OnCursorChanged", "OnTutorialChanged", "OnFullscreenChanged");
            ((AudioSource)settings.Get("_sliderAudioSource")).clip = Build.BlankClip("Slider");
            ((Slider)settings.Get("_musicSlider")).onValueChanged.AddPersistentListener(settings.OnMusicSliderChanged);
            ((Slider)settings.Get("_soundsSlider")).onValueChanged.AddPersistentListener(settings.OnSoundsSliderChanged);
            ((Toggle)settings.Get("_fullscreenToggle")).onValueChanged.AddPersistentListener(settings.OnFullscreenChanged);
            ((Toggle)settings.Get("_cursorToggle")).onValueChanged.AddPersistentListener(settings.OnCursorChanged);
            ((Toggle)settings.Get("_tutorialToggle")).onValueChanged.AddPersistentListener(settings.OnTutorialChanged);
            return settings;
        }

        // The guide has a screen per level and a button per level made from its level prefab.
        private static Guide Guide(Transform parent, BlackRect shade)
        {
            // The level prefab is built on the first call only, and later calls reuse the cached
            // one.
            if (_guideLevelPrefab == null)
            {
                _guideLevelPrefab = Build.Prefab("GuideLevel", true);
                _guideLevelPrefab.Add<Image>();
                _guideLevelPrefab.Add<Button>();
                _guideLevelPrefab.Add<TextMeshProUGUI>();
            }

            // Resolved from the project-wide container, so a ProjectContext with LevelsList bound
            // must exist before the UI is built. With a LevelsCount of 5, the guide gets sprites
            // Guide1 to Guide5.
            var levels = ProjectContext.Instance.Container.Resolve<LevelsList>().LevelsCount;
            var guide = Window<Guide>("GuideWindow", parent, shade)
                .Set("_screens", Enumerable.Range(1, levels).Select(i => Build.BlankSprite("Guide" + i)).ToArray())
                .Set("_levelPrefab", _guideLevelPrefab);
            Build.Wire(guide);
            return guide;
        }

        private static Wiki Wiki(Transform parent, BlackRect shade)
        {
            var wiki = Window<Wiki>("WikiWindow", parent, shade);
            // The wiki's pages are the children Page1 to Page3, in order.
            wiki.Set("_pages", Enumerable.Range(1, WikiPages).Select(i => Build.Ui("Page" + i, wiki.transform)).ToArray());
            Build.Wire(wiki);
            return wiki;
        }

        // Sell slots stand on pages; each slot shows either the regular goods/animal card or the bear card.
        private static CarDeliveryWindow CarWindow(Transform parent, BlackRect shade)
        {
            var window = Window<CarDeliveryWindow>("CarWindow", parent, shade);
            var pages = new GameObject[SellPages];
            var slots = new CarSellSlot[SellPages * SellSlotsPerPage];
            for (var p = 0; p < SellPages; p++)
            {
                pages[p] = Build.Ui("Page" + (p + 1), window.transform);
                for (var s = 0; s < SellSlotsPerPage; s++)
                {
                    // A slot's index is p * 6 + s. Page 3 (p = 2), fourth slot (s = 3) lands at
                    // index 15 and is named SellSlot16.
                    var slot = Build.Ui("SellSlot" + (p * SellSlotsPerPage + s + 1), pages[p].transform).Add<CarSellSlot>();
                    var content = Build.Ui("Content", slot.transform);
                    var regular = Build.Ui("Regular", content.transform);
                    var bear = Build.Ui("Bear", content.transform);
                    // The Regular and Bear cards both live in Content. The bear card's sell button
                    // calls SellOne, the same method as the regular SellOne button.
                    slot.Set("_content", content).Set("_regular", regular).Set("_bear", bear)
                        .Set("_iconImage", Build.Ui("Icon", regular.transform).Add<Image>())
                        .Set("_countText", Build.Text("Count", regular.transform))
                        .Set("_priceText", Build.Text("Price", regular.transform))
                        .Set("_sellOneButton", Build.Button("SellOne", regular.transform, slot.SellOne))
                        .Set("_sellTenButton", Build.Button("SellTen", regular.transform, slot.SellTen))
                        .Set("_bearPriceText", Build.Text("BearPrice", bear.transform))
                        .Set("_sellBear", Build.Button("SellBear", bear.transform, slot.SellOne));
                    slots[p * SellSlotsPerPage + s] = slot;
                }
            }

            // Each of the 8 carried slots gets a button bound to that slot's own ClearSlot.
            var carSlots = DeliverySlotsOf<CarDeliverySlot>("CarSlot", window.transform, slot => slot.ClearSlot);

            window.Set("_sellSlotsPages", pages).Set("_sellSlots", slots).Set("_carSlots", carSlots)
                .Set("_orderButton", Build.Button("MakeSell", window.transform, window.MakeSell))
                .Set("_nextPageButton", Build.Button("NextPage", window.transform, window.NextPage))
                .Set("_prevPageButton", Build.Button("PrevPage", window.transform, window.PrevPage));
            Build.Wire(window);
            // Hide is made after Wire and gets EscapeButton, the same as in PlaneWindow.
            Build.Button("Hide", window.transform, window.Hide).gameObject.Add<EscapeButton>();
            return window;
        }

        // Each goods card has an order button per order count (Buy(index)); the plane's slots hold what is ordered.
        private static PlaneDeliveryWindow PlaneWindow(Transform parent, BlackRect shade)
        {
            var window = Window<PlaneDeliveryWindow>("PlaneWindow", parent, shade);
            var goodsSlots = new PlaneGoodsSlot[PlaneGoodsSlots];
            for (var i = 0; i < PlaneGoodsSlots; i++)
            {
                // slot is declared inside the loop, so each lambda below keeps its own slot.
                var slot = goodsSlots[i] = Build.Ui("GoodsSlot" + (i + 1), window.transform).Add<PlaneGoodsSlot>();
                var content = Build.Ui("Content", slot.transform);
                var orderButtons = new Button[PlaneOrderCounts.Length];
                for (var c = 0; c < PlaneOrderCounts.Length; c++)
                {
                    // A for loop's variable is shared by all its iterations. Without this copy,
                    // every lambda would call Buy(2) once the loop ends, which is past the two
                    // order counts.
                    var index = c;
                    var go = Build.Ui("Buy" + PlaneOrderCounts[c], content.transform);
                    go.Add<Image>();
                    orderButtons[c] = go.Add<Button>();
                    // A runtime listener, since the lambda captures slot and index.
                    orderButtons[c].onClick.AddListener(() => slot.Buy(index));
                    Build.Text("Count", go.transform);
                }

                slot.Set("_content", content).Set("_orderButtons", orderButtons)
                    .Set("_iconImage", Build.Ui("Icon", content.transform).Add<Image>())
                    .Set("_priceText", Build.Text("Price", content.transform));
            }

            var planeSlots = DeliverySlotsOf<PlaneDeliverySlot>("PlaneSlot", window.transform, slot => slot.ClearSlot);

            // ToArray hands the window a new array, so changes made to it leave PlaneOrderCounts
            // alone.
            window.Set("orderCounts", PlaneOrderCounts.ToArray()).Set("_goodsSlots", goodsSlots).Set("_planeSlots", planeSlots)
                .Set("_orderButton", Build.Button("MakeOrder", window.transform, window.MakeOrder));
            Build.Wire(window);
            Build.Button("Hide", window.transform, window.Hide).gameObject.Add<EscapeButton>();
            return window;
        }

        // The slots of what the car or the plane carries: an icon, a count and a button that clears the slot.
        private static T[] DeliverySlotsOf<T>(string name, Transform parent, Func<T, UnityAction> clear) where T : MonoBehaviour
        {
            var slots = new T[DeliverySlots];
            for (var i = 0; i < DeliverySlots; i++)
            {
                // Names run from name1 to name8, for example PlaneSlot1 to PlaneSlot8. clear(slot)
                // turns the slot into the UnityAction that its ClearSlot button calls.
                var slot = slots[i] = Build.Ui(name + (i + 1), parent).Add<T>();
                var content = Build.Ui("Content", slot.transform);
                slot.Set("_content", content)
                    .Set("_icon", Build.Ui("Icon", content.transform).Add<Image>())
                    .Set("_countLabel", Build.Text("Count", content.transform))
                    .Set("_button", Build.Button("ClearSlot", content.transform, clear(slot)))
                    .Set("_emptySprite", Build.BlankSprite("EmptySlot"));
            }

            return slots;
        }

        private static LevelCompleteWindow CompleteWindow(Transform parent, BlackRect shade)
        {
            var window = Window<LevelCompleteWindow>("WinWindow", parent, shade);
            // Four tape sprites, Tape1 to Tape4, and four stars, Star1 to Star4, whose count is a
            // literal rather than a constant.
            window.Set("_tapeSprites", Enumerable.Range(1, TapeSprites).Select(i => Build.BlankSprite("Tape" + i)).ToArray())
                .Set("_stars", Enumerable.Range(1, 4).Select(i => Element<GameUiElement>("Star" + i, window.transform)).ToArray());
            Build.Wire(window);
            return window;
        }

        // The tutorial's cloud holds its text; its close button is an image with a button that the tutorial listens to.
        private static void TutorialWindow(Transform parent)
        {
            if (_arrowPrefab == null)
            {
                _arrowPrefab = Build.Prefab("TutorialArrow", true);
                _arrowPrefab.Add<Image>();
                Animated(_arrowPrefab.Add<GameUiElement>());
            }

            // The window is built as a plain UI child and does not go through Window, so it is
            // given no black rect.
            var window = Build.Ui("TutorialWindow", parent).Add<TutorialWindow>();
            var cloud = Element<GameUiElement>("Cloud", window.transform);
            var close = Build.Ui("Close", window.transform);
            close.Add<Button>();
            close.Add<GameUiElement>();
            // Close already carries a Button and a GameUiElement, and the Image added here is what
            // the window receives as _closeButtonImage.
            window.Set("_arrowPrefab", _arrowPrefab).Set("_cloud", cloud).Set("_label", Build.Text("Label", cloud.transform))
                .Set("_closeButtonImage", close.Add<Image>());
            Build.Wire(window);
        }

        private static T Window<T>(string name, Transform parent, BlackRect shade) where T : GameWindow
        {
            var window = Element<T>(name, parent);
            // The black rect is set before the caller fills the other fields or wires the window.
            window.BlackRect = shade;
            return window;
        }

        private static T Element<T>(string name, Transform parent) where T : GameUiElement => Build.Ui(name, parent).Add<T>();

        // The dark rect under the windows; it pauses the level's time while shown.
        private static BlackRect Shade(string name, Transform parent)
        {
            var go = Build.Ui(name, parent);
            // Black at half alpha.
            go.Add<Image>().color = new Color(0f, 0f, 0f, 0.5f);
            // Time-scale changing is on and the animation type is Color. Animated keeps that type
            // later because it skips BlackRect.
            return go.Add<BlackRect>().Set("_changeTimeScale", true).Set("_animationType", GameUiElementAnimation.Color);
        }

        private static void Animated(GameUiElement element)
        {
            // Get returns the field boxed, so the cast needs a float stored there. A time of 0
            // becomes 0.2, while a time already set, such as 0.5, stays.
            if ((float)element.Get("_animationTime") == 0f) element.Set("_animationTime", 0.2f);
            // BlackRect keeps its Color animation. Every other element is switched to Scale,
            // whatever type it had.
            if (!(element is BlackRect)) element.Set("_animationType", GameUiElementAnimation.Scale);
        }

        private static void Convert(GameObject go) =>
            go.Add<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;

        /// <summary>
        /// Transform.Find with a plain name looks only at direct children, so the button must sit
        /// right under window.
        /// </summary>
        private static void Escape(Transform window, string button) => window.Find(button).gameObject.Add<EscapeButton>();

        private static void Move(Transform from, Transform to, params string[] buttons)
        {
            foreach (var button in buttons)
                from.Find(button).SetParent(to, false);
        }

        private static void Unbutton(Component owner, params string[] buttons)
        {
            foreach (var button in buttons)
                Object.DestroyImmediate(owner.transform.Find(button).gameObject);
        }
    }
}
