using System.Linq;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class FarmTests
    {
        // Day 1's duck lays an egg, then starves without grass; two ducks are bought, a third is refused for want of
        // money; the bought ducks eat the grass the field grows and outlive the time a duck lasts without it.
        [Fact]
        public void AnimalsAreBoughtEatGrassProduceGoodsAndStarveWithoutIt()
        {
            // Runs without cheats, so the day is played only by clicks and purchases.
            using var game = new Game().NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.StartDay();
            Assert.Contains("LevelUi/AnimalCounter: Animals count: 1", game.Do("texts"));
            Assert.Contains("  Egg(Clone)\n", game.Until("  Egg(Clone)\n", "objects Egg(Clone)"));
            Assert.Contains("LevelUi/AnimalCounter: Animals count: 0", game.Until("Animals count: 0"));
            Assert.DoesNotContain("Duck(Clone)", game.Do("objects Duck"));

            // Four clicks water the field as often as a full pump allows (the other test shows the
            // fifth refused), so the ducks bought next find grass.
            for (var i = 0; i < 4; i++) game.Do("click GrassField(Clone)", "wait 1");
            var bought = game.Do("press BuyDuck", "press BuyDuck", "wait 1", "texts");
            // The day starts with 250 (as LevelStartTests shows), and two ducks leave 50, so a
            // duck costs 100 and a third is out of reach.
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 50", bought);
            Assert.Contains("LevelUi/AnimalCounter: Animals count: 2", bought);
            Assert.Contains("! 'BuyDuck' is not interactable now.", game.Try("press BuyDuck"));
            // The money stays at 50 because no egg is picked up, and the count stays at 2 only if
            // the ducks ate.
            var fed = game.Do("wait 30", "texts");
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 50", fed);
            Assert.Contains("LevelUi/AnimalCounter: Animals count: 2", fed);
        }

        // The field grows grass with the pump's water (its drops fall) until the pump is empty; a full pump is not
        // refilled; the empty one refills for its price, and is refused when the money is short. On day 3 it rains:
        // with the field never clicked, the grass grows and a pig eats its fill and lays bacon.
        [Fact]
        public void FieldGrowsGrassWithThePumpsWaterTheEmptyPumpRefillsForItsPriceAndRainGrowsItOnARainyDay()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.StartDay();
            // Two ducks leave 50 money; they starve with the first, so no animal eats and no egg lies in the clicks' way.
            game.Do("press BuyDuck", "press BuyDuck");
            game.Until("Animals count: 0");
            Assert.DoesNotContain("  Egg(Clone)\n", game.Until("  Egg(Clone)\n", "objects Egg(Clone)", shows: false));

            // A full pump takes no click: there is no effect, and the money below stays 50.
            Assert.Empty(Click(game, "WaterPumpGrade1(Clone)"));
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 50", game.Do("texts"));
            // Each refill costs 20: 50 becomes 30, then 10.
            for (var refill = 30; refill >= 10; refill -= 20)
            {
                for (var i = 0; i < 4; i++) Assert.Equal(new[] { "FxWaterDrops(Clone)" }, Click(game, "GrassField(Clone)"));
                // The fifth click on the field finds the pump empty.
                Assert.Equal(new[] { "FxActionNotAllowed(Clone)" }, Click(game, "GrassField(Clone)"));
                Assert.Empty(Click(game, "WaterPumpGrade1(Clone)"));
                Assert.Contains($"LevelUi/TopPanel/LevelMoney/Label: {refill}", game.Do("wait 4", "texts"));
            }

            for (var i = 0; i < 4; i++) Click(game, "GrassField(Clone)");
            // At 10 money the 20 refill is refused, and the money stays 10.
            Assert.Equal(new[] { "FxActionNotAllowed(Clone)" }, Click(game, "WaterPumpGrade1(Clone)"));
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 10", game.Do("wait 4", "texts"));
            Assert.Equal(new[] { "FxActionNotAllowed(Clone)" }, Click(game, "GrassField(Clone)"));

            // Alpha1 is the tester cheat that wins day 1; WinDay then wins day 2, and StartDay
            // plays day 3, the rainy one.
            game.Do("key Alpha1", "wait 3", "press CompleteNext", "wait 3");
            game.CloseDialogs();
            game.WinDay();
            game.StartDay();
            // Allows 90 seconds, longer than Until's default, for the grass to grow and the pig to
            // eat.
            Assert.Contains("  Bacon(Clone)\n", game.Until("  Bacon(Clone)\n", "objects Bacon(Clone)", 90));
        }

        // Clicks the object after the last effects are gone; returns the effects the click brought.
        private static string[] Click(Game game, string target) =>
            game.Do("wait 2", "click " + target, "objects Fx").Split('\n').Where(l => l.StartsWith("  ")).Select(l => l.Trim()).ToArray();
    }
}
