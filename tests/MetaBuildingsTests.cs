using Xunit;

namespace FarmFrenzy.Tests
{
    public class MetaBuildingsTests
    {
        // Meta buildings, from day 4: a clicked site offers its building for stars; the house, the garden and the duck house
        // are built, the pigsty refused for want of stars. The next day's coin of the duck house goes into the wallet, kept.
        [Fact]
        public void SitesAreBuiltForStarsOrRefusedAndTheBuildingsCoinsGoIntoTheWallet()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            // Three days won at once, at three stars each, give the 9 stars shown below.
            for (var day = 1; day <= 3; day++) game.WinDay();
            game.Do("press CalendarWindow/JustHide", "wait 1");
            var house = game.Do("click HouseGrade0(Clone)", "wait 1", "texts");
            // The house costs 2 stars and leaves 7; the garden and the duck house take 3 each,
            // leaving 1.
            Assert.Contains("Canvas/MetaScreenTop/MetaMapResourcesPanel/StarsLabel: 9", house);
            Assert.Contains("Canvas/MetaBuildingBuildWindow/PriceLabel: <sprite=\"font_star\" index=0>2", house);
            game.Do("press MetaBuildingBuildWindow/Buy", "wait 2");
            foreach (var site in new[] { "GardenGrade0(Clone)", "DuckHouseGrade0(Clone)" })
                game.Do("click " + site, "wait 1", "press MetaBuildingBuildWindow/Buy", "wait 2");
            // Try, since the final press is expected to be refused.
            var pigsty = game.Try("click PigHouseGrade0(Clone)", "wait 1", "texts", "press MetaBuildingBuildWindow/Buy");
            Assert.Contains("Canvas/MetaScreenTop/MetaMapResourcesPanel/StarsLabel: 1", pigsty);
            // The pigsty costs 4 stars and a garden; 1 star is not enough.
            Assert.Contains("Canvas/MetaBuildingBuildWindow/PriceLabel: <sprite=\"font_star\" index=0>4<sprite=\"font_garden\" index=0>1", pigsty);
            Assert.Contains("! 'MetaBuildingBuildWindow/Buy' is not interactable now.", pigsty);

            // Back to the calendar to win day 4.
            game.Do("press MetaBuildingBuildWindow/Hide", "wait 1", "press Calendar", "wait 1");
            game.WinDay();
            Assert.Contains("  Coin(Clone)\n", game.Do("press CalendarWindow/JustHide", "wait 1", "objects Coin"));
            // Clicking the coin adds it to the wallet.
            Assert.Contains("Canvas/MetaScreenTop/MetaMapResourcesPanel/CoinsLabel: 11", game.Do("click Coin(Clone)", "wait 2", "texts"));
            game.Restart();
            // After the restart the buildings stand at grade 1 and the collected coin does not lie
            // on the map again.
            var map = game.Do("wait 10", "press MainToMeta", "wait 2", "texts", "objects Grade1", "objects Coin");
            Assert.Contains("Canvas/MetaScreenTop/MetaMapResourcesPanel/CoinsLabel: 11", map);
            Assert.Contains("  HouseGrade1(Clone)\n  GardenGrade1(Clone)\n  DuckHouseGrade1(Clone)\n", map);
            Assert.DoesNotContain("Coin(Clone)", map);
        }

        // The garden is refused while stars are short, though the house stands: days 1-3 won late give four stars, two
        // after the house, and the garden takes three.
        [Fact]
        public void GardenIsRefusedWhenStarsAreShortThoughTheHouseStands()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            // Seconds waited before each cheat win, days 1 to 3; each late win gives fewer stars.
            foreach (var seconds in new[] { 151, 301, 241 }) game.WinDay(seconds);
            game.Do("press CalendarWindow/JustHide", "wait 1", "click HouseGrade0(Clone)", "wait 1", "press MetaBuildingBuildWindow/Buy", "wait 2");
            var garden = game.Try("click GardenGrade0(Clone)", "wait 1", "texts", "press MetaBuildingBuildWindow/Buy");
            // 4 stars minus the house's 2 leave 2, short of the garden's 3.
            Assert.Contains("Canvas/MetaScreenTop/MetaMapResourcesPanel/StarsLabel: 2", garden);
            Assert.Contains("! 'MetaBuildingBuildWindow/Buy' is not interactable now.", garden);
        }

        // The shop (the map's Shop button) sells level-building upgrades for diamonds: the bakery raised twice, the next
        // grade refused when diamonds are short. Kept after a restart, the bakery stands at grade 3 in day 4.
        [Fact]
        public void ShopUpgradesABuildingForDiamondsKeptAndStandingInTheNextDay()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            for (var day = 1; day <= 3; day++) game.WinDay();
            var details = game.Do("press Shop", "wait 1", "press BakerySlot/Buy", "wait 1", "texts");
            Assert.Contains("Canvas/BuildingUpgradeDetailsWindow/GradeLabel: Level 2", details);
            // The next bakery grade costs 20 diamonds.
            Assert.Contains("Canvas/BuildingUpgradeDetailsWindow/PriceLabel: <sprite=\"font_diamond\" index=0>20", details);
            game.Do("press BuildingUpgradeDetailsWindow/Buy", "wait 1", "press BakerySlot/Buy", "wait 1", "press BuildingUpgradeDetailsWindow/Buy", "wait 1");
            var shop = game.Do("texts");
            Assert.Contains("Canvas/BuildingsUpgradeWindow/DiamondsLabel: <sprite=\"font_diamond\" index=0>50", shop);
            // 50 diamonds are left, and the grade after that costs 100, so the Buy below is
            // refused.
            Assert.Contains("Canvas/BuildingsUpgradeWindow/BakerySlot/PriceLabel: <sprite=\"font_diamond\" index=0>100", shop);
            Assert.Contains("! 'BakerySlot/Buy' is not interactable now.", game.Try("press BakerySlot/Buy"));

            game.Restart();
            // The diamonds spent stay spent after the restart.
            Assert.Contains("Canvas/MetaScreenTop/MetaMapResourcesPanel/DiamondsLabel: 50", game.Do("wait 10", "press MainToMeta", "wait 2", "texts"));
            // The map's dialogs show from day 4 and would otherwise block the presses.
            game.CloseDialogs();
            game.Do("press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
            // Two upgrades from grade 1 make grade 3.
            Assert.Contains("  BakeryGrade3(Clone)\n", game.Do("objects Bakery"));
            Assert.Contains("LevelUi/LevelObjectsUi/BuildingSlot1/HelpUi/Grade: 3", game.Do("texts"));
        }
    }
}
