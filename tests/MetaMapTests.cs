using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.Calendar;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    public class MetaMapTests
    {
        // The main screen greets the player; the map's calendar shows day 1 open and selected, the rest locked, then the
        // won days with their stars, and plays the selected day. From day 4 the map has its bars, on every entry.
        [Fact]
        public void MainScreenAndMapWithTheCalendarsDaysPlayTheSelectedOne()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            Assert.Contains("Canvas/MainScreenTop/PlayerName/Label: Hello, Ann!", game.Do("texts"));
            game.Do("press MainToMeta", "wait 1");
            Assert.Equal(new[] { "Item1", "Item1/OnClick", "Item1/Label", "Item2", "Item2/Label", "Item3", "Item3/Label" }, Calendar(game));
            Assert.Contains("'Item1/OnClick' is not interactable now.", game.Try("press Item1/OnClick"));
            Assert.Contains("LevelUi/BriefingWindow/LevelLabel: Day 1", game.Do("press PlayLevel", "wait 3", "texts"));
            game.Do("press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            game.Do("key Alpha1", "wait 3", "press CompleteNext", "wait 3");
            Assert.Equal(new[] { "Item1", "Item1/Star1", "Item1/Star2", "Item1/Star3", "Item1/OnClick", "Item1/Label", "Item2", "Item2/OnClick", "Item2/Label", "Item3", "Item3/Label" },
                Calendar(game));
            game.Do("press Item1/OnClick");
            Assert.Contains("LevelUi/BriefingWindow/LevelLabel: Day 1", game.Do("press PlayLevel", "wait 3", "texts"));
            game.Do("press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            game.Do("key Alpha1", "wait 3", "press CompleteNext", "wait 3");
            game.WinDay();
            game.WinDay();

            for (var entry = 0; entry < 2; entry++)
            {
                var map = game.Do("press ExitMeta", "wait 2", "press MainToMeta", "wait 2", "buttons Meta");
                Assert.DoesNotContain("Exception", map);
                Assert.Contains("Canvas/MetaScreenTop/MetaToMain\n  Canvas/MetaScreenBottom/Calendar\n  Canvas/MetaScreenBottom/Shop\n  Canvas/MetaScreenBottom/ExitMeta", map.Replace("\r", ""));
            }
        }

        private static string[] Calendar(Game game) =>
            game.Do("objects CalendarWindow/Item").Split('\n').Where(l => l.StartsWith("  ")).Select(l => l.Trim().Replace("Canvas/CalendarWindow/", "")).ToArray();

        [Fact]
        public void CalendarShowsPassedOpenAndLockedDaysAndSelectsAnOpenOne()
        {
            using var env = new ProfilesEnv();
            var weathers = new[] { LevelWeather.Normal, LevelWeather.Hot, LevelWeather.Rainy };
            var levels = new LevelsList()
                .Set("_levels", weathers.Select(w => ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_levelWeather", w)).ToArray())
                .Set("_levelsSeasons", new[] { new LevelsSeason().Set("_levelsCount", 3), new LevelsSeason() });
            env.Container.Install(ScriptableObject.CreateInstance<LevelsInstaller>().Set("_levelsList", levels));
            var provider = env.Container.Resolve<ProfileProvider>();
            provider.CreateProfile("Ann");
            provider.ActiveProfile.ProfileLevels.Set("_levelResults", new[] { LevelResult.TwoStars, LevelResult.Unlocked, LevelResult.Locked });
            provider.ActiveProfile.ProfileLevels.SelectedLevel = 1;

            var go = Ui("CalendarWindow", null);
            go.SetActive(false);
            var items = new CalendarWindowItem[3];
            for (var i = 0; i < items.Length; i++)
            {
                var item = Ui("Item" + i, go.transform);
                var button = Ui("Button", item.transform);
                button.AddComponent<Image>();
                items[i] = item.AddComponent<CalendarWindowItem>()
                    .Set("_button", button.AddComponent<Button>())
                    .Set("_label", Ui("Label", item.transform).AddComponent<TextMeshProUGUI>())
                    .Set("_stars", Enumerable.Range(0, 3).Select(s => (RectTransform)Ui("Star" + s, item.transform).transform).ToArray());
                button.GetComponent<Button>().onClick.AddListener(items[i].OnClick); // as the scene wires the day's button
            }

            var icons = System.Enum.GetNames(typeof(LevelWeather)).Select(n => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray();
            var small = Ui("SmallCalendar", go.transform);
            var dayLabel = Ui("Day", small.transform).AddComponent<TextMeshProUGUI>();
            var weatherIcon = Ui("Weather", small.transform).AddComponent<Image>();
            var smallCalendar = small.AddComponent<SmallCalendar>().Set("_weatherIcons", icons).Set("_dayLabel", dayLabel).Set("_weatherIcon", weatherIcon);
            var window = go.AddComponent<CalendarWindow>()
                .Set("_smallCalendar", smallCalendar)
                .Set("_seasonLabel", Ui("Season", go.transform).AddComponent<TextMeshProUGUI>())
                .Set("_leftButton", Ui("Left", go.transform).AddComponent<Button>())
                .Set("_rightButton", Ui("Right", go.transform).AddComponent<Button>())
                .Set("_items", items);
            env.Container.InjectGameObject(go);
            var day = env.Container.Resolve<LocalizationProvider>().GetString("ui_day");

            window.Show(true);
            Assert.Equal($"{day} 2", dayLabel.text);
            Assert.Same(icons[(int)LevelWeather.Hot], weatherIcon.sprite);
            // Passed with two stars and open to replay; the selected open day can't be chosen again; the locked one has no button.
            Assert.Equal(new[] { true, true, false }, items.Select(ButtonOf).Select(b => b.gameObject.activeSelf));
            Assert.Equal(new[] { true, false, true }, items.Select(ButtonOf).Select(b => b.interactable));
            Assert.Equal(new[] { 2, 0, 0 }, items.Select(StarsShown));
            Assert.Equal("1", items[0].GetComponentInChildren<TextMeshProUGUI>().text);

            Assert.True(ButtonOf(items[0]).Press());
            Assert.Equal(0, provider.ActiveProfile.ProfileLevels.SelectedLevel);
            Assert.Equal(new[] { false, true }, items.Take(2).Select(ButtonOf).Select(b => b.interactable));
            Assert.Equal($"{day} 1", dayLabel.text);
            Assert.Same(icons[(int)LevelWeather.Normal], weatherIcon.sprite);
            Assert.False(ButtonOf(items[2]).Press());
            Assert.Equal(0, provider.ActiveProfile.ProfileLevels.SelectedLevel);

            Object.Destroy(go);
            PlayerLoop.RunFrame(0.02f);
        }

        [Fact]
        public void ResourcesPanelShowsEveryWalletFigureAfterASpend()
        {
            using var env = new ProfilesEnv();
            var provider = env.Container.Resolve<ProfileProvider>();
            provider.CreateProfile("Ann");
            var wallet = provider.ActiveProfile.ProfileWallet;
            wallet.Stars = 12;
            wallet.Coins = 250;
            wallet.Vegetables = 3;
            wallet.PurpleStars = 2;
            wallet.Diamonds = 40;

            var go = Ui("Panel", null);
            go.SetActive(false);
            var panel = go.AddComponent<MetaMapResourcesPanel>();
            var labels = new[] { "_starsLabel", "_coinsLabel", "_vegetablesLabel", "_purpleLabel", "_diamondsLabel" }
                .Select(f =>
                {
                    var label = Ui(f, go.transform).AddComponent<TextMeshProUGUI>();
                    panel.Set(f, label);
                    return label;
                }).ToArray();
            env.Container.InjectGameObject(go);
            go.SetActive(true);
            Assert.Equal(new[] { "12", "250", "3", "2", "40" }, labels.Select(l => l.text));

            // As a meta building's purchase pays, then asks the panel to update.
            wallet.Coins -= 100;
            wallet.Vegetables -= 1;
            panel.UpdateLabels();
            Assert.Equal(new[] { "12", "150", "2", "2", "40" }, labels.Select(l => l.text));

            Object.Destroy(go);
            PlayerLoop.RunFrame(0.02f);
        }

        private static GameObject Ui(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        private static Button ButtonOf(CalendarWindowItem item) => item.GetComponentInChildren<Button>(true);

        private static int StarsShown(CalendarWindowItem item) =>
            item.GetComponentsInChildren<RectTransform>(true).Count(t => t.name.StartsWith("Star") && t.gameObject.activeSelf);
    }
}
