using System;
using System.Linq;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.Level.UI.Main;
using FarmFrenzy.Level.Weather.Rain;
using FarmFrenzy.LevelUI;
using FarmFrenzy.LevelUI.Briefing;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;

namespace FarmFrenzy.Tests
{
    // A rainy day started as the level scene does: its LevelInstaller in the scene's container over the project's, the
    // briefing on a time-pausing shade, the top panel's timer and money; the level state ticked as the scene's kernel does.
    public class LevelStartTests
    {
        [Fact]
        public void RainyDayStartsFromTheBriefingAndItsTimerStopsUnderThePause()
        {
            using var env = new LevelEnv();
            var world = env.World;
            var rainy = Level(LevelWeather.Rainy).Set("_money", 400)
                .Set("_levelGoals", new[] { new LevelGoalDescription().Set("_type", LevelGoal.PigCount).Set("_targetValue", 4) });
            env.Container.Resolve<ProfileProvider>().ActiveProfile.ProfileLevels.SelectedLevel = 1;
            var container = env.Container;
            container.BindInstance(new LevelsList().Set("_levels", new[] { Level(LevelWeather.Normal), rainy }));
            container.BindInstance(new RainSettingsData().Set("_minTimeBetweenGrassAppear", 4f).Set("_maxTimeBetweenGrassAppear", 8f));
            container.BindInstance(new GoalsIcons().Set("_icons", new EnumedArray<Sprite, LevelGoal>()));
            container.Bind<AchievementsTracker>().AsSingle();
            var scene = new GameObject("Level");
            env.Roots.Add(scene);
            var ambient = scene.AddComponent<Animator>();
            ambient.DefineState("Day", 300f);
            container.Install(scene.AddComponent<LevelInstaller>().Set("_ambientAnimator", ambient));

            Assert.Same(rainy, container.Resolve<ILevelDescription>());
            Assert.Equal(300f / (2 * 360f - 240f), ambient.speed, 4);
            var rain = world.EntityManager.CreateEntityQuery(typeof(RainSettingsData), typeof(RainTargetTimeData), typeof(RainCurrentTimeData));
            Assert.Equal(1, rain.CalculateEntityCount());
            Assert.InRange(world.EntityManager.GetComponentData<RainTargetTimeData>(rain.ToEntityArray(Unity.Collections.Allocator.Temp)[0]).Value, 4f, 8f);

            // The level's UI, injected before it wakes; the windows start hidden as LevelUiController hides them.
            var ui = new GameObject("LevelUi", typeof(RectTransform));
            ui.SetActive(false);
            env.Roots.Add(ui);
            var shade = Ui<BlackRect>("BlackRect", ui).Set("_changeTimeScale", true);
            var shade2 = Ui<BlackRect>("BlackRect2", ui).Set("_changeTimeScale", true).Set("_otherRect", shade);
            shade.Set("_otherRect", shade2);
            var briefing = Ui<BriefingWindow>("BriefingWindow", ui);
            var goal = Ui<BriefingGoal>("Goal1", briefing.gameObject);
            var description = Ui<TextMeshProUGUI>("Description", goal.gameObject);
            goal.Set("_content", Ui<RectTransform>("Content", goal.gameObject).gameObject).Set("_goalIcon", Ui<Image>("Icon", goal.gameObject))
                .Set("_goalBackground", Ui<Image>("Background", goal.gameObject)).Set("_goalDescription", description);
            var texts = new[] { "_levelLabel", "_diamonds1", "_diamonds2", "_diamonds3", "_time2", "_time3" }
                .ToDictionary(f => f, f => Ui<TextMeshProUGUI>(f, briefing.gameObject));
            foreach (var text in texts) briefing.Set(text.Key, text.Value);
            briefing.Set("_goals", new[] { goal }).Set("_weatherIcons", Enum.GetNames(typeof(LevelWeather)).Select(w => Ui<RectTransform>(w, briefing.gameObject).gameObject).ToArray());
            briefing.BlackRect = shade;
            var top = Ui<GameUiElement>("TopPanel", ui);
            var timerLabel = Ui<TextMeshProUGUI>("TimerLabel", top.gameObject);
            Ui<LevelTimer>("LevelTimer", top.gameObject).Set("_stars", Ui<GameUiElement>("Stars", top.gameObject))
                .Set("_purpleStar", Ui<GameUiElement>("PurpleStar", top.gameObject)).Set("_star3", Ui<GameUiElement>("Star3", top.gameObject))
                .Set("_label", timerLabel);
            var moneyLabel = Ui<TextMeshProUGUI>("MoneyLabel", top.gameObject);
            Ui<LevelMoney>("LevelMoney", top.gameObject).Set("_label", moneyLabel);
            var bottom = Ui<GameUiElement>("BottomPanel", ui);
            var levelObjects = Ui<GameUiElement>("LevelObjectsUi", ui);
            var pause = Ui<GameWindow>("PauseWindow", ui);
            pause.BlackRect = shade2;
            var controller = new GameObject("Controller").AddComponent<LevelUiController>().Set("_topPanel", top)
                .Set("_bottomPanel", bottom).Set("_levelObjectsUi", levelObjects);
            controller.enabled = false;
            env.Roots.Add(controller.gameObject);
            briefing.Set("_levelUiController", controller);
            container.InjectGameObject(ui);
            ui.SetActive(true);
            foreach (var element in new GameUiElement[] { shade, shade2, briefing, top, bottom, levelObjects, pause })
                element.Hide(true);
            var state = container.Resolve<LevelState>();
            void Run(float seconds)
            {
                for (var t = 0f; t < seconds; t += Frame)
                {
                    PlayerLoop.RunFrame(Frame);
                    state.Tick();
                }
            }

            try
            {
                briefing.Show();
                Run(1f);
                Assert.EndsWith(" 2", texts["_levelLabel"].text);
                Assert.EndsWith("x4", description.text);
                Assert.Equal(new[] { "10", "25", "45", "06:00", "04:00" }, new[] { "_diamonds1", "_diamonds2", "_diamonds3", "_time2", "_time3" }.Select(f => texts[f].text));
                Assert.Equal(0f, Time.timeScale);
                Assert.False(state.Started);

                briefing.Hide();
                Run(5.5f);
                Assert.True(state.Started);
                Assert.False(briefing.gameObject.activeSelf);
                Assert.True(top.gameObject.activeSelf);
                Assert.Equal("02:24", timerLabel.text);
                Assert.Equal("400", moneyLabel.text);

                pause.Show();
                Run(3f);
                Assert.Equal("02:24", timerLabel.text);
                pause.Hide();
                Run(2f);
                Assert.Equal("02:22", timerLabel.text);
            }
            finally
            {
                TimeScaleManager.ChangeScene();
                BlackRect.IgnoreRenderer = false;
            }
        }

        private static ScriptableLevelDescription Level(LevelWeather weather) => ScriptableObject.CreateInstance<ScriptableLevelDescription>()
            .Set("_levelWeather", weather).Set("_levelGoals", new LevelGoalDescription[0])
            .Set("_levelTimeParameters", new LevelTimeParameters().Set("_timeDeveloper", 150f).Set("_time3", 240f).Set("_time2", 360f)
                .Set("_diamonds1", 10).Set("_diamonds2", 15).Set("_diamonds3", 20));
    }
}
