using System.Linq;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class LevelStartTests
    {
        // Day 1 starts from its briefing (goals, time grades, diamonds), which holds the time; then the timer counts down
        // and the money shows. The top panel's menu pauses the day and leads to the settings, guide and wiki and back;
        // restart and exit ask first, then bring the briefing again or the map.
        [Fact]
        public void BriefingStartsTheDayAndTheMenuPausesItAndLeadsToSettingsGuideWikiRestartAndExit()
        {
            using var game = new Game().NewPlayer("Ann").TutorialsOff();
            // The five-second wait after the briefing shows that the briefing holds the time: the
            // timer still reads 00:59 below.
            var briefing = game.Do("press MainToMeta", "wait 1", "press PlayLevel", "wait 3", "windows", "texts", "wait 5");
            Assert.Contains("  LevelUi/BriefingWindow\n", briefing);
            Assert.Contains("LevelUi/BriefingWindow/LevelLabel: Day 1", briefing);
            Assert.Contains("LevelUi/BriefingWindow/Goal1/Content/GoalDescription: Have x3", briefing);
            // The three-star grade: within 01:30, for 30 diamonds.
            Assert.Contains("LevelUi/BriefingWindow/Time3: 01:30", briefing);
            Assert.Contains("LevelUi/BriefingWindow/Diamonds3: 30", briefing);
            var started = game.Do("press BriefingWindow/Hide", "wait 1", "texts");
            Assert.Contains("LevelUi/TopPanel/LevelTimer/Label: 00:59", started);
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 250", started);
            // The day's first egg: with tutorials off its tutorial steps pass by themselves.
            game.Do("press TutorialWindow/Close", "wait 1", "press TutorialWindow/Close");
            game.PickUp("Egg(Clone)");
            // Two seconds pass before the menu, so the paused timer differs from the running one.
            var running = Timer(game.Do("texts"));
            var paused = Timer(game.Do("wait 2", "press TopPanel/Menu", "wait 1", "texts"));
            Assert.NotEqual(running, paused);
            // Five seconds in the menu leave the timer unchanged.
            Assert.Equal(paused, Timer(game.Do("wait 5", "texts")));

            Assert.Contains("  LevelUi/SettingsWindow\n", game.Do("press OpenSettings", "wait 1", "windows"));
            Assert.Contains("LevelUi/GuideWindow/Guide: Buy ducks and water the grass", game.Do("press CloseSettings", "wait 1", "press OpenGuide", "wait 1", "texts"));
            Assert.Contains("  LevelUi/WikiWindow/Page2\n", game.Do("press CloseGuide", "wait 1", "press OpenWiki", "wait 1", "press NextPage", "objects WikiWindow/Page"));
            Assert.Contains("LevelUi/ConfirmationWindow/QuestionLabel: Start this day again?", game.Do("press CloseWiki", "wait 1", "press PauseWindow/Restart", "wait 1", "texts"));
            // Cancel leaves the day running, with only the pause window open.
            Assert.Contains("  LevelUi/PauseWindow\n", game.Do("press Cancel", "wait 1", "windows"));
            Assert.Contains("LevelUi/BriefingWindow/LevelLabel: Day 1", game.Do("press PauseWindow/Restart", "wait 1", "press Ok", "wait 3", "texts"));
            // The restart brings the timer back to 00:59.
            Assert.Contains("LevelUi/TopPanel/LevelTimer/Label: 00:59", game.Do("press BriefingWindow/Hide", "wait 1", "texts"));

            // The restarted day shows its tutorial dialogs again.
            game.Do("press TutorialWindow/Close", "wait 1", "press TutorialWindow/Close", "wait 1");
            // Escape opens the same pause menu as the top panel's button.
            Assert.Contains("LevelUi/ConfirmationWindow/QuestionLabel: Leave this day and go back to the map?", game.Do("key Escape", "wait 1", "press ExitToTheMap", "wait 1", "texts"));
            Assert.Contains("  Canvas/CalendarWindow\n", game.Do("press Ok", "wait 3", "windows"));
        }

        /// <summary>
        /// The whole timer line, so two readings can be compared as text.
        /// </summary>
        private static string Timer(string texts) => texts.Split('\n').First(l => l.Contains("LevelTimer/Label"));
    }
}
