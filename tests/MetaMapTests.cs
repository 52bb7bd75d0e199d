using System.IO;
using System.Linq;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class MetaMapTests
    {
        // The main screen greets the player; the map's calendar shows day 1 open and selected, the rest locked, then the
        // won days with their stars, and plays the selected day. From day 4 the map has its bars, on every entry; its
        // dialogs, once closed, don't come back when the game starts again after the next day.
        [Fact]
        public void MainScreenAndMapWithTheCalendarsDaysPlayTheSelectedOne()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            Assert.Contains("Canvas/MainScreenTop/PlayerName/Label: Hello, Ann!", game.Do("texts"));
            game.Do("press MainToMeta", "wait 1");
            // Only day 1 has OnClick: days 2 and 3 are locked, with labels only.
            Assert.Equal(new[] { "Item1", "Item1/OnClick", "Item1/Label", "Item2", "Item2/Label", "Item3", "Item3/Label" }, Calendar(game));
            // The day already selected cannot be selected again.
            Assert.Contains("'Item1/OnClick' is not interactable now.", game.Try("press Item1/OnClick"));
            Assert.Contains("LevelUi/BriefingWindow/LevelLabel: Day 1", game.Do("press PlayLevel", "wait 3", "texts"));
            game.Do("press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            game.Do("key Alpha1", "wait 3", "press CompleteNext", "wait 3");
            // Three stars on day 1, and day 2 now opens.
            Assert.Equal(new[] { "Item1", "Item1/Star1", "Item1/Star2", "Item1/Star3", "Item1/OnClick", "Item1/Label", "Item2", "Item2/OnClick", "Item2/Label", "Item3", "Item3/Label" },
                Calendar(game));
            // Day 1 is selected again and replayed; the two wins after it bring the map to day 4.
            game.Do("press Item1/OnClick");
            Assert.Contains("LevelUi/BriefingWindow/LevelLabel: Day 1", game.Do("press PlayLevel", "wait 3", "texts"));
            game.Do("press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            game.Do("key Alpha1", "wait 3", "press CompleteNext", "wait 3");
            game.WinDay();
            game.WinDay();

            for (var entry = 0; entry < 2; entry++)
            {
                // Leaves for the main screen and comes back, so the bars are checked on each
                // entry, with no exception logged.
                var map = game.Do("press ExitMeta", "wait 2", "press MainToMeta", "wait 2", "buttons Meta");
                Assert.DoesNotContain("Exception", map);
                Assert.Contains("Canvas/MetaScreenTop/MetaToMain\n  Canvas/MetaScreenBottom/Calendar\n  Canvas/MetaScreenBottom/Shop\n  Canvas/MetaScreenBottom/ExitMeta", map);
            }

            // Opens the calendar, since the map was entered without it.
            game.Do("press MetaScreenBottom/Calendar", "wait 1");
            game.WinDay();
            game.Restart();
            // The closed dialog's cloud text does not return after the restart.
            Assert.DoesNotContain("Cloud/Label", game.Do("wait 10", "press MainToMeta", "wait 3", "texts"));
        }

        // The main screen's extras: the soundtrack and the wallpapers saved to the player's documents folder, where their
        // windows say, and the credits; the achievements screen shows each medal at its grade and explains one.
        [Fact]
        public void ExtrasSaveTheSoundtrackAndWallpapersShowTheCreditsAndTheAchievementsScreenExplainsAMedal()
        {
            // No cheats and tutorials on; the extras need neither.
            using var game = new Game().NewPlayer("Ann");
            // HOME is the data folder, so the game's documents folder lies under it.
            var documents = Path.Combine(game.Data, "Documents", "Farm Frenzy");
            Assert.Contains($"Canvas/SoundtrackWindow/Text: Saved to \"{documents}\"", game.Do("press Extras", "wait 1", "press Soundtrack", "wait 2", "texts"));
            game.Do("press SaveMainTrack", "press SoundtrackWindow/Hide", "wait 2");
            Assert.Contains($"Canvas/WallpapersWindow/Text: Saved to \"{documents}\"", game.Do("press Wallpapers", "wait 2", "texts"));
            game.Do("press SaveWallpaper1", "press SaveWallpaper2", "press WallpapersWindow/Hide", "wait 2");
            // Sorted, so exactly these three files must be present, in any order of saving.
            Assert.Equal(new[] { "MainTheme.ogg", "Wallpaper1.png", "Wallpaper2.png" }, Directory.GetFiles(documents).Select(Path.GetFileName).OrderBy(f => f));
            Assert.Contains("Canvas/CreditsText: Farm Frenzy", game.Do("press ShowCredits", "wait 3", "texts"));
            Assert.Contains("Canvas/MainScreenBottom/Extras", game.Do("press Credits/Exit", "wait 3", "buttons"));

            Assert.Contains("Achievements/Goods/None", game.Do("press ShowAchievements", "wait 3", "objects Achievements/Goods"));
            Assert.Contains("Canvas/Details/Text: Bronze: Finish 5 days without picking up goods by hand", game.Do("click Goods", "wait 1", "texts"));
            Assert.Contains("Canvas/MainScreenTop/PlayerName/Label: Hello, Ann!", game.Do("press Details/Hide", "wait 1", "press AchievementsScreen/Exit", "wait 3", "texts"));
        }

        /// <summary>
        /// Keeps the listing's order and drops the window's path prefix.
        /// </summary>
        private static string[] Calendar(Game game) =>
            game.Do("objects CalendarWindow/Item").Split('\n').Where(l => l.StartsWith("  ")).Select(l => l.Trim().Replace("Canvas/CalendarWindow/", "")).ToArray();
    }
}
