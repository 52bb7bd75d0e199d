using System.IO;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using FarmFrenzy.Core.Profiles;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class PlayerProfilesTests
    {
        // Boot: the splash shows the two images of its config.csv (2 s each, faded out, a second apart), the preloader
        // shows its logo and bar while the meta scene loads, the meta scene asks a new player's name, then greets them.
        [Fact]
        public void SplashImagesThenThePreloaderThenTheNewPlayersNameAndTheMainScreen()
        {
            using var game = new Game();
            // Every half second: S the splash's logo shows an image, - nothing shows, P the preloader's logo.
            var logos = string.Concat(Enumerable.Range(0, 13).Select(_ =>
            {
                var logo = game.Do("wait 0.5", "objects Logo");
                return logo.Contains("  Canvas/Splash/Logo\n") ? 'S' : logo.Contains("  ProjectContext/Preloader(Clone)/Logo\n") ? 'P' : '-';
            }));
            Assert.Equal("SSSSS-SSSSS-P", logos);
            Assert.Contains("  ProjectContext/Preloader(Clone)/Bar/Progress\n", game.Do("objects Preloader"));

            game.Do("wait 2");
            Assert.Equal("> windows\n  Canvas/NewPlayerWindow\n", game.Do("windows"));
            Assert.Contains("Canvas/NewPlayerWindow/QuestionLabel: Enter your name", game.Do("texts"));
            Assert.Contains("! 'Cancel' is not interactable now.", game.Try("press Cancel"));
            game.Do("type InputField Ann", "press Ok", "wait 1");
            Assert.Equal("> windows\n", game.Do("windows"));
            Assert.Equal("> texts\n  Canvas/MainScreenTop/PlayerName/Label: Hello, Ann!\n", game.Do("texts"));
            Assert.Contains("  Canvas/MainScreenBottom/MainToMeta\n  Canvas/MainScreenBottom/Profiles\n  Canvas/MainScreenBottom/Settings\n", game.Do("buttons"));
        }

        // Players: the first names themself (an empty name refused), a second is added (a taken name refused) and greeted,
        // the profiles window switches to the first and deletes them; the player left is kept for the next start, found even
        // when the profiles collection is lost.
        [Fact]
        public void PlayersAreNamedAddedSwitchedDeletedAndKeptAfterARestart()
        {
            using var game = new Game();
            Assert.Contains("! 'Ok' is not interactable now.", game.Try("wait 10", "type InputField", "press Ok"));
            game.Do("type InputField Ann", "press Ok", "wait 1");
            Assert.Contains("Hello, Ann!", game.Do("texts"));
            game.Do("press MainScreenBottom/Profiles", "wait 1", "press AddPlayer", "wait 1");
            Assert.Contains("! 'Ok' is not interactable now.", game.Try("type InputField aNN", "press Ok"));
            Assert.Contains("Hello, Bob!", game.Do("type InputField Bob", "press Ok", "wait 3", "texts"));

            Assert.Equal(new[] { "Player1/Name: Ann", "Player2/Name: Bob" }, Players(game));
            Assert.Contains("Hello, Ann!", game.Do("toggle Player1 on", "press ChangeSelectedPlayer", "wait 3", "texts"));
            game.Do("press MainScreenBottom/Profiles", "wait 1", "press DeleteSelectedPlayer", "wait 1");
            Assert.Contains("Canvas/ConfirmationWindow/QuestionLabel: Delete this player?", game.Do("texts"));
            Assert.Contains("Hello, Bob!", game.Do("press ConfirmationWindow/Ok", "wait 3", "texts"));
            Assert.False(File.Exists(Path.Combine(game.Profiles, "Ann.profile")));

            game.Restart();
            game.Do("wait 10");
            Assert.Equal("> texts\n  Canvas/MainScreenTop/PlayerName/Label: Hello, Bob!\n", game.Do("texts"));
            Assert.Equal(new[] { "Player1/Name: Bob" }, Players(game));
            Assert.Contains("! 'DeleteSelectedPlayer' is not interactable now.", game.Try("press DeleteSelectedPlayer"));

            // A lost profiles collection still finds the player's profile file.
            File.WriteAllText(Path.Combine(game.Profiles, "profiles.collection"), "not a collection");
            game.Restart();
            game.Do("wait 10");
            Assert.Equal("> texts\n  Canvas/MainScreenTop/PlayerName/Label: Hello, Bob!\n", game.Do("texts"));
        }

        // Settings: the sliders and toggles a player moves are kept in their profile, and the next start's settings
        // window, opened again, keeps them there.
        [Fact]
        public void SettingsSlidersAndTogglesAreKeptInTheProfileAfterARestart()
        {
            using var game = new Game().NewPlayer("Ann");
            game.Do("press MainScreenBottom/Settings", "wait 1", "slide MusicSlider 0.25", "slide SoundsSlider 0.5",
                "toggle FullscreenToggle off", "toggle CursorToggle on", "toggle TutorialToggle off", "press SettingsWindow/Hide", "wait 1");
            Assert.Equal("> windows\n", game.Do("windows"));

            game.Restart();
            game.Do("wait 10", "press MainScreenBottom/Settings", "wait 1");
            Assert.Equal("> windows\n  Canvas/SettingsWindow\n", game.Do("windows"));
            game.Do("press SettingsWindow/Hide", "wait 1");
            var kept = Settings(game, "Ann");
            Assert.Equal((0.25f, 0.5f, true, true, true), (kept.MusicVolume, kept.SoundVolume, kept.Windowed, kept.SystemCursor, kept.IgnoreTutorial));
        }

        // The names the profiles window lists, opened from the main screen.
        private static string[] Players(Game game) =>
            game.Do("press MainScreenBottom/Profiles", "wait 1", "texts").Split('\n')
                .Where(l => l.Contains("ProfilesWindow/Players/")).Select(l => l.Trim().Replace("Canvas/ProfilesWindow/Players/", "")).ToArray();

        // The settings the game keeps in the player's profile file (the host prints no slider value or toggle state).
        private static ProfileApplicationSettings Settings(Game game, string player)
        {
            using var file = File.OpenRead(Path.Combine(game.Profiles, player + ".profile"));
            return ((Profile)new BinaryFormatter().Deserialize(file)).ProfileApplicationSettings;
        }
    }
}
