using Xunit;

namespace FarmFrenzy.Tests
{
    public class ProducerBuildingsTests
    {
        // Day 4: the separator bought on slot 2; the standing bakery bakes the warehouse's eggs into cakes, breaks under
        // clicks while it works (the cake drops at once, a broken bakery takes no eggs) and works again once mended; the
        // separator, its grade 2 bought in the map's shop, upgraded on its slot when the money is there.
        [Fact]
        public void BoughtOnASlotTheyWorkFromTheWarehouseBreakUnderClicksAndUpgrade()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            for (var day = 1; day <= 3; day++) game.WinDay();
            game.Do("press MetaScreenBottom/Shop", "wait 2", "press SeparatorSlot/Buy", "wait 2", "press BuildingUpgradeDetailsWindow/Buy", "wait 2",
                "press BuildingsUpgradeWindow/Hide", "wait 2", "press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();

            game.Do("press BuildingSlot2/Primary", "wait 1");
            Assert.Contains("  SeparatorGrade1(Clone)\n", game.Do("objects Separator"));
            var bought = game.Do("texts");
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 300", bought);
            Assert.Contains("LevelUi/LevelObjectsUi/BuildingSlot2/HelpUi/Grade: 1", bought);
            Assert.Contains("LevelUi/LevelObjectsUi/BuildingSlot2/Upgrade/Price: 400", bought);
            Assert.Contains("'BuildingSlot2/Upgrade' is not interactable now.", game.Try("press BuildingSlot2/Upgrade"));

            // With no eggs the bakery shows what it needs; with two it takes one, and four clicks while it works break it.
            Assert.Contains("BuildingSlot1/HelpUi/NeedList", game.Do("click BakeryGrade1(Clone)", "frames 2", "objects BuildingSlot1/"));
            game.PickUp("Egg(Clone)");
            game.PickUp("Egg(Clone)");
            Assert.Contains("BuildingSlot1/WorkProgress", game.Do("click BakeryGrade1(Clone)", "frames 2", "objects BuildingSlot1/"));
            var broken = game.Do("click BakeryGrade1(Clone)", "click BakeryGrade1(Clone)", "click BakeryGrade1(Clone)", "click BakeryGrade1(Clone)", "frames 2", "objects BuildingSlot1/");
            Assert.Contains("BuildingSlot1/DamagedUi", broken);
            game.PickUp("Cake(Clone)");
            Assert.Contains("LevelUi/TopPanel/Goal2/GoalProgressText: 1", game.Do("texts"));
            Assert.DoesNotContain("BuildingSlot1/WorkProgress", game.Do("click BakeryGrade1(Clone)", "frames 2", "objects BuildingSlot1/"));
            Assert.Contains("  BoxEgg(Clone)\n", game.Do("objects BoxEgg"));

            // Mended, it bakes the last egg into a cake in its 8 s.
            Assert.DoesNotContain("BuildingSlot1/DamagedUi", game.Do("wait 12", "objects BuildingSlot1/"));
            Assert.Contains("BuildingSlot1/WorkProgress", game.Do("click BakeryGrade1(Clone)", "frames 2", "objects BuildingSlot1/"));
            Assert.DoesNotContain("  BoxEgg(Clone)\n", game.Do("objects BoxEgg"));
            game.PickUp("Cake(Clone)");
            Assert.Contains("LevelUi/TopPanel/Goal2/GoalProgressText: 2", game.Do("texts"));

            game.Do("key Alpha2", "wait 1", "press BuildingSlot2/Upgrade", "wait 1");
            Assert.Contains("  SeparatorGrade2(Clone)\n", game.Do("objects Separator"));
            var upgraded = game.Do("texts");
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 900", upgraded);
            Assert.Contains("LevelUi/LevelObjectsUi/BuildingSlot2/HelpUi/Grade: 2", upgraded);
        }
    }
}
