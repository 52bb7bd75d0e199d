using Xunit;

namespace FarmFrenzy.Tests
{
    public class LevelCompleteTests
    {
        // Day 1 played to its goals (three ducks, two eggs): the win window rates the time, the map shows the stars and
        // opens day 2. Winning every day then grants the Levels achievement, kept after a restart.
        [Fact]
        public void GoalsMetWinTheDayRatedByTimeOpenTheNextAndKeepTheAchievements()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.StartDay();
            // The day's duck and two bought ones meet the three-duck goal; two waterings grow
            // grass for them.
            game.Do("press BuyDuck", "press BuyDuck", "click GrassField(Clone)", "click GrassField(Clone)");
            game.PickUp("Egg(Clone)");
            // One egg of two is picked up, so the goal is not met and no win window shows yet.
            Assert.Contains("LevelUi/TopPanel/Goal2/GoalProgressText: 1", game.Do("texts"));
            Assert.DoesNotContain("WinWindow", game.Do("windows"));
            game.PickUp("Egg(Clone)");
            var won = game.Do("wait 3", "texts");
            Assert.Contains("LevelUi/WinWindow/TimeLabel: 00:", won);
            // 30 diamonds is the briefing's three-star amount (Diamonds3).
            Assert.Contains("LevelUi/WinWindow/DiamondsLabel: 30", won);
            game.Do("press CompleteNext", "wait 3");
            var calendar = game.Do("objects CalendarWindow/Item");
            Assert.Contains("Item1/Star3", calendar);
            // Winning opens day 2 but not day 3.
            Assert.Contains("Item2/OnClick", calendar);
            Assert.DoesNotContain("Item3/OnClick", calendar);

            // Together with day 1 this wins all six days, which the Levels gold needs.
            for (var day = 2; day <= 6; day++) game.WinDay();
            game.Do("press MetaToMain", "wait 2");
            // Checks that the achievement was saved, not only held in memory.
            game.Restart();
            game.Do("wait 10", "press ShowAchievements", "wait 3");
            Assert.Contains("Achievements/Levels/Gold", game.Do("objects Achievements/Levels"));
        }

        // Day 1 replayed slower (in two stars' time) keeps its three stars and pays only the first grade's diamonds. Four
        // days won without picking up goods leave the Goods achievement open, the fifth brings its bronze grade.
        [Fact]
        public void ReplayNoBetterKeepsTheResultAndTheFifthDayWithoutGoodsGrantsTheGoodsBronze()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            Assert.Contains("LevelUi/WinWindow/DiamondsLabel: 30", game.WinDay());
            game.Do("press Item1/OnClick", "press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            // After a hundred seconds the win is graded lower and pays only 10 diamonds.
            Assert.Contains("LevelUi/WinWindow/DiamondsLabel: 10", game.Do("wait 100", "key Alpha1", "wait 3", "texts"));
            game.Do("press CompleteNext", "wait 3");
            // The better result of the first play stays.
            Assert.Contains("Item1/Star3", game.Do("objects CalendarWindow/Item"));

            game.WinDay();
            game.WinDay();
            // Day 1, its replay and days 2 and 3 make four wins without pickups.
            Assert.Contains("Achievements/Goods/None", game.Do("press MetaToMain", "wait 2", "press ShowAchievements", "wait 3", "objects Achievements/Goods"));
            game.Do("press AchievementsScreen/Exit", "wait 3", "press MainToMeta", "wait 2");
            // From day 4 the map shows its dialogs first.
            game.CloseDialogs();
            game.WinDay();
            Assert.Contains("Achievements/Goods/Bronze", game.Do("press MetaToMain", "wait 2", "press ShowAchievements", "wait 3", "objects Achievements/Goods"));
        }
    }
}
