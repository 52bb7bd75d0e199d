using Xunit;

namespace FarmFrenzy.Tests
{
    public class TutorialTests
    {
        // Day 1's tutorial (README's second example): after its two dialogs each step holds the other buttons' clicks
        // and passes when its target is clicked: the field, the duck button, the pump, an egg. With tutorials off, only
        // the dialogs show (no step for the first egg, nor for the goals, whose panel is no button) and the buttons take clicks.
        [Fact]
        public void DayOneStepsHoldOtherClicksUntilTheirTargetIsClickedAndWithTutorialsOffOnlyTheDialogsShow()
        {
            using (var game = new Game().NewPlayer("Ann"))
            {
                game.Do("press MainToMeta", "wait 1", "press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
                Assert.Contains("LevelUi/TutorialWindow/Cloud/Label: Welcome to your farm!", game.Do("texts"));
                Assert.Contains("Cloud/Label: Tap the field to grow grass.", game.Do("press TutorialWindow/Close", "wait 1", "press TutorialWindow/Close", "wait 2", "texts"));
                Assert.Contains("! 'BuyDuck' does not take clicks now.", game.Try("press BuyDuck"));
                Assert.Contains("! 'TopPanel/Menu' does not take clicks now.", game.Try("press TopPanel/Menu"));
                for (var i = 0; i < 5; i++) game.Do("click GrassField(Clone)", "wait 2");
                Assert.Contains("Cloud/Label: Buy a duck.", game.Do("texts"));
                Assert.Contains("! 'TopPanel/Menu' does not take clicks now.", game.Try("press TopPanel/Menu"));
                Assert.Contains("LevelUi/TopPanel/Goal1/GoalProgressText: 3", game.Do("press BuyDuck", "wait 2", "press BuyDuck", "wait 2", "texts"));
                game.Do("press TutorialWindow/Close", "wait 2"); // the last of the three duck steps, with the money short
                Assert.Contains("Cloud/Label: The well is empty. Tap the pump to get water.", game.Do("texts"));
                Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 30", game.Do("click WaterPumpGrade1(Clone)", "wait 2", "texts"));
                // The egg step comes once an egg lies in the field and points at one egg: the others' clicks are held too.
                game.Until("Cloud/Label: Tap the egg to pick it up.");
                for (var egg = 1; game.Do("wait 1", "texts").Contains("Cloud/Label: Tap the egg to pick it up."); egg++) game.Do("click Egg(Clone)#" + egg);
                Assert.Contains("Cloud/Label: Here are your goals for the day.", game.Do("wait 1", "texts"));
                Assert.Contains("  LevelUi/PauseWindow\n", game.Do("press TutorialWindow/Close", "wait 2", "press TopPanel/Menu", "wait 1", "windows"));
            }

            using (var game = new Game().NewPlayer("Bob").TutorialsOff())
            {
                game.Do("press MainToMeta", "wait 1", "press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
                Assert.Contains("Cloud/Label: Welcome to your farm!", game.Do("texts"));
                game.Do("press TutorialWindow/Close", "wait 1", "press TutorialWindow/Close");
                game.PickUp("Egg(Clone)");
                Assert.DoesNotContain("Cloud/Label", game.Do("texts"));
                Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 150", game.Do("press BuyDuck", "wait 1", "texts"));
            }
        }
    }
}
