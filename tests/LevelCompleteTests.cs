using System;
using System.Linq;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Goals;
using FarmFrenzy.LevelUI.LevelComplete;
using FarmFrenzy.LevelUI.LevelWindow;
using FarmFrenzy.UI;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;

namespace FarmFrenzy.Tests
{
    // A day with a money goal, its state and goal systems bound as LevelInstaller binds them: the goal met asks for the
    // complete window, which rates the time, pays the diamonds, saves the result, opens the next day and lets the
    // achievements tracker count the day and save the grade it reaches.
    public class LevelCompleteTests
    {
        // Day 1 played to its goals (three ducks, two eggs): the win window rates the time, the map shows the stars and
        // opens day 2. Winning every day then grants the Levels achievement, kept after a restart.
        [Fact]
        public void GoalsMetWinTheDayRatedByTimeOpenTheNextAndKeepTheAchievements()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1", "press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            game.Do("press BuyDuck", "press BuyDuck", "click GrassField(Clone)", "click GrassField(Clone)");
            game.PickUp("Egg(Clone)");
            Assert.Contains("LevelUi/TopPanel/Goal2/GoalProgressText: 1", game.Do("texts"));
            Assert.DoesNotContain("WinWindow", game.Do("windows"));
            game.PickUp("Egg(Clone)");
            var won = game.Do("wait 3", "texts");
            Assert.Contains("LevelUi/WinWindow/TimeLabel: 00:", won);
            Assert.Contains("LevelUi/WinWindow/DiamondsLabel: 30", won);
            game.Do("press CompleteNext", "wait 3");
            var calendar = game.Do("objects CalendarWindow/Item");
            Assert.Contains("Item1/Star3", calendar);
            Assert.Contains("Item2/OnClick", calendar);
            Assert.DoesNotContain("Item3/OnClick", calendar);

            for (var day = 2; day <= 6; day++) game.WinDay();
            game.Do("press MetaToMain", "wait 2");
            game.Restart();
            game.Do("wait 10", "press ShowAchievements", "wait 3");
            Assert.Contains("Achievements/Levels/Gold", game.Do("objects Achievements/Levels"));
        }

        [Fact]
        public void MetGoalsCompleteTheDaySavingItsResultTheNextDayAndAnAchievementGrade()
        {
            using var env = new LevelEnv();
            var world = env.World;
            var provider = env.Container.Resolve<ProfileProvider>();
            provider.CreateProfile("Ann");
            var profile = provider.ActiveProfile;
            profile.ProfileWallet.UncollectedCoins = new int[Enum.GetValues(typeof(MetaBuilding)).Length];
            profile.ProfileAchievements.LevelsWithGoods = 4; // four days done before without picking up goods
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_money", 250)
                .Set("_levelGoals", new[] { new LevelGoalDescription().Set("_type", LevelGoal.MoneyCount).Set("_targetValue", 300) })
                .Set("_disasters", new Core.Level.Disasters.LevelDisasterSettings[0])
                .Set("_levelTimeParameters", new LevelTimeParameters().Set("_timeDeveloper", 60f).Set("_time3", 90f).Set("_time2", 150f)
                    .Set("_diamonds1", 10).Set("_diamonds2", 20).Set("_diamonds3", 30));

            var container = env.BindLevel(level);
            container.BindInstance(new MetaConfig().Set("_houseModifiers", new[] { 1f }).Set("_duckIncomes", new[] { 0 })
                .Set("_pigIncomes", new[] { 0 }).Set("_cowsIncomes", new[] { 0 }).Set("_horseIncomes", new[] { 0 }));
            var goalSystems = new ComponentSystemBase[] { world.GetOrCreateSystem<GoalMoneySystem>(), world.GetOrCreateSystem<GoalCompleteSystem>() };
            container.Inject(goalSystems[0]);
            var state = container.Resolve<LevelState>();
            var tracker = container.Resolve<AchievementsTracker>();
            var completed = new System.Collections.Generic.List<(Achievement, AchievementGrade)>();
            tracker.AchievementComplete += (a, g) => completed.Add((a, g));
            var windows = world.EntityManager.CreateEntityQuery(ComponentType.ReadOnly<ShowWindowData>());

            // The complete window as the level's UI holds it, with its labels, tapes and four stars.
            var go = Ui("WinWindow", null);
            go.SetActive(false);
            env.Roots.Add(go);
            var labels = new[] { "_timeLabel", "_diamondsLabel", "_levelLabel" }.ToDictionary(f => f, f => Ui(f, go.transform).AddComponent<TextMeshProUGUI>());
            var window = go.AddComponent<LevelCompleteWindow>().Set("_tapeImage", Ui("Tape", go.transform).AddComponent<Image>())
                .Set("_tapeSprites", Enumerable.Range(0, 3).Select(_ => Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero)).ToArray())
                .Set("_stars", Enumerable.Range(0, 4).Select(i => Ui("Star" + i, go.transform).AddComponent<GameUiElement>()).ToArray());
            foreach (var label in labels) window.Set(label.Key, label.Value);
            container.InjectGameObject(go);
            go.SetActive(true);

            // 70 seconds in with the money short of the goal: the day goes on.
            state.StartLevel();
            for (var t = 0f; t < 70.5f; t += Frame)
            {
                PlayerLoop.RunFrame(Frame);
                state.Tick();
            }
            void GoalFrames()
            {
                for (var i = 0; i < 2; i++)
                    foreach (var system in goalSystems) system.Update();
            }

            GoalFrames();
            Assert.True(windows.IsEmptyIgnoreFilter);

            state.AddMoney(50); // the goal is marked met in one frame, the window asked for in the next
            GoalFrames();
            Assert.Equal(LevelWindowType.Complete, windows.ToComponentDataArray<ShowWindowData>(Allocator.Temp).Single().WindowType);

            // Under 90 s: three stars, the diamonds of all three grades, the next day opened, and the fifth day
            // without goods brings the bronze grade; all of it saved.
            window.Show();
            Assert.Equal(("01:10", "60"), (labels["_timeLabel"].text, labels["_diamondsLabel"].text));
            Assert.EndsWith(" 1", labels["_levelLabel"].text);
            Assert.Equal(new[] { (Achievement.Goods, AchievementGrade.Bronze) }, completed);
            var saved = env.Profiles.NewProvider().ActiveProfile;
            Assert.Equal(new[] { LevelResult.ThreeStars, LevelResult.Unlocked }, saved.ProfileLevels.LevelResults);
            Assert.Equal((60, 3), (saved.ProfileWallet.Diamonds, saved.ProfileWallet.Stars));
            Assert.Equal(AchievementGrade.Bronze, saved.ProfileAchievements.GetAchievementGrade(Achievement.Goods));
            Assert.True(saved.ProfileAchievements.CheckAchievements);

            // The same day again, no faster: only the first grade's diamonds; the result and the grade stay as they were.
            window.Show();
            Assert.Equal("10", labels["_diamondsLabel"].text);
            Assert.Single(completed);
            saved = env.Profiles.NewProvider().ActiveProfile;
            Assert.Equal((LevelResult.ThreeStars, 6), (saved.ProfileLevels.LevelResults[0], saved.ProfileAchievements.LevelsWithGoods));
            Assert.Equal(AchievementGrade.Bronze, saved.ProfileAchievements.GetAchievementGrade(Achievement.Goods));
        }

        private static GameObject Ui(string name, Transform parent)
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent, false);
            return go;
        }
    }
}
