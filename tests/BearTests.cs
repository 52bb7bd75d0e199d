using System.Linq;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class BearTests
    {
        // Day 2's bear comes half a minute in and the bought dog sets off for it barking; five quick clicks cage it. Left
        // caged too long it breaks out (a click only hurts it); caged again, a click gathers it into the warehouse and the
        // car sells it for 250.
        [Fact]
        public void BearComesIsCagedByClicksBreaksOutLeftTooLongAndIsGatheredAndSoldTheDogGoesForIt()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.WinDay();
            game.StartDay();
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 100", game.Do("press BuyDog", "texts"));
            // Fifteen seconds in there is no bear yet; it must then show within the next twenty.
            Assert.DoesNotContain("Bear(Clone)", game.Do("wait 15", "objects Bear("));
            Assert.Contains("  Bear(Clone)\n", game.Until("  Bear(Clone)\n", "objects Bear(Clone)", 20));
            Assert.Contains("  FxDogSound(Clone)\n", game.Until("  FxDogSound(Clone)\n", "objects FxDogSound(Clone)", 20));
            game.Do("wait 2"); // the day's tutorial points at the walking bear a moment, holding clicks
            game.Do(Enumerable.Repeat("click Bear(Clone)", 5).ToArray());
            // Each of the five clicks leaves its own click effect.
            Assert.Equal(5, game.Do("objects FxBearClick").Split('\n').Count(l => l == "  FxBearClick(Clone)"));

            var free = game.Do("wait 25", "click Bear(Clone)", "objects (Clone)"); // a grade-1 cage holds 15 s, breaking it takes 5
            Assert.Contains("  FxBearClick(Clone)", free);
            Assert.DoesNotContain("BoxBear", free);
            // With the click above, these make five, which cages it again; the next click gathers
            // it instead.
            game.Do(Enumerable.Repeat("click Bear(Clone)", 4).ToArray());
            var gathered = game.Do("click Bear(Clone)", "objects (Clone)");
            Assert.DoesNotContain("  Bear(Clone)", gathered);
            Assert.Contains("  BoxBear(Clone)", gathered);

            Assert.Contains("LevelUi/CarWindow/Page1/SellSlot1/Content/Bear/BearPrice: 250", game.Do("wait 5", "click CarGrade1(Clone)", "wait 1", "texts"));
            game.Do("press SellBear", "press CarWindow/MakeSell", "wait 15");
            // 100 left after the dog, plus the bear's 250, gives 350.
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 350", game.Do("texts"));
        }
    }
}
