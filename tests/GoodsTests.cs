using System.Linq;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class GoodsTests
    {
        // Day 1's egg, clicked, goes into the warehouse (the car offers it); eggs bought by plane fill the grade-1
        // warehouse's six boxes of ten, then a clicked egg stays in the field, and goes when left there too long.
        // On day 3 a bought cat gathers the goods into the warehouse itself, and still gathers the ten eggs a plane brings
        // after the day is paused while it walks to one of them.
        [Fact]
        public void ClickedGoodsGoToTheWarehouseUntilItIsFullLeftOnesDisappearAndTheCatGathersThem()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.StartDay();
            game.PickUp("Egg(Clone)");
            // The picked egg has left the field, so none lie there.
            Assert.Equal(0, Eggs(game));
            Assert.Contains("LevelUi/CarWindow/Page1/SellSlot1/Content/Regular/Count: x1", game.Do("click CarGrade1(Clone)", "wait 1", "texts"));
            // Closes the car window without selling, so the egg stays in the warehouse.
            game.Do("press CarWindow/Hide", "wait 1", "key Alpha2", "key Alpha2");

            // The duck, unfed, lays no more; three planes bring 60 eggs, one more than the warehouse has room for.
            for (var plane = 0; plane < 3; plane++)
            {
                // Two Buy10 presses make 20 eggs per plane, so three planes bring 60.
                game.Do("click PlaneGrade1(Clone)", "wait 1", "press GoodsSlot1/Content/Buy10", "press GoodsSlot1/Content/Buy10", "press MakeOrder");
                // Waits up to 30 seconds for the plane's 20 eggs to lie in the field before they
                // are gathered.
                for (var i = 0; i < 30 && Eggs(game) < 20; i++) game.Do("wait 1");
                Gather(game);
            }

            // The day's first egg plus 59 from the planes fill the 60 places (six boxes of ten),
            // so one egg is left over.
            Assert.Equal(1, Eggs(game));
            Assert.Equal(6, game.Do("objects Box").Split('\n').Count(l => l.Trim() == "BoxEgg(Clone)"));
            Assert.Contains("FxActionNotAllowed(Clone)", game.Do("click Egg(Clone)", "objects Fx"));
            Assert.Equal(1, Eggs(game));
            Assert.Contains("LevelUi/CarWindow/Page1/SellSlot1/Content/Regular/Count: x60", game.Do("click CarGrade1(Clone)", "wait 1", "texts"));
            // Sixteen seconds in the field is long enough for the left egg to go.
            game.Do("press CarWindow/Hide", "wait 16");
            Assert.Equal(0, Eggs(game));

            game.Do("key Alpha1", "wait 3", "press CompleteNext", "wait 3");
            game.CloseDialogs();
            game.WinDay();
            game.StartDay();
            game.Do("press BuyCat", "wait 1");
            Assert.Contains("  Cat(Clone)\n", game.Do("objects Cat(Clone)"));
            Assert.Contains("  BoxEgg(Clone)\n", game.Until("  BoxEgg(Clone)\n", "objects BoxEgg(Clone)"));

            var stored = Stored(game);
            // A single Buy10 this time brings ten eggs.
            game.Do("key Alpha2", "click PlaneGrade1(Clone)", "wait 1", "press GoodsSlot1/Content/Buy10", "press MakeOrder");
            for (var i = 0; i < 60 && Eggs(game) < 10; i++) game.Do("wait 0.5");
            // Escape opens the pause window while the cat is on its way, and Hide resumes the day.
            game.Do("wait 1", "key Escape", "wait 1", "press PauseWindow/Hide", "wait 14");
            // At least six of the ten must reach the warehouse; the rest may still be on the way.
            Assert.InRange(Stored(game) - stored, 6, 60);
        }

        // The eggs in the warehouse, as the car's window offers them.
        private static int Stored(Game game)
        {
            var count = game.Do("click CarGrade1(Clone)", "wait 1", "texts").Split('\n').First(l => l.Contains("SellSlot1/Content/Regular/Count: x"));
            game.Do("press CarWindow/Hide", "wait 1");
            // The count is the number after ": x".
            return int.Parse(count.Substring(count.IndexOf(": x") + 3));
        }

        private static int Eggs(Game game) => game.Do("objects Egg(Clone)").Split('\n').Count(l => l.Trim() == "Egg(Clone)");

        // Clicks every egg lying in the field, the last first, and again while the clicks still take some.
        private static void Gather(Game game)
        {
            // Stops when the field is empty or a pass took no egg. Clicking from the highest index
            // down keeps the indices not yet clicked valid as eggs go.
            for (int left = Eggs(game), before = int.MaxValue; left > 0 && left < before; before = left, left = Eggs(game))
                game.Do(Enumerable.Range(0, left).Select(i => $"click Egg(Clone)#{left - i}").Append("wait 2").ToArray());
        }
    }
}
