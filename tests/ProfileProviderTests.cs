/*
 * Each test writes through the container's ProfileProvider and then builds a second provider with
 * NewProvider on the same folder, to check what the next start of the game finds on disk: a
 * damaged profile file, or no active player at all.
 */
using System.IO;
using FarmFrenzy.Core.Profiles;
using Xunit;

namespace FarmFrenzy.Tests
{
    /// <summary>
    /// Shares the Unity collection because ProfilesEnv changes the application's paths and runs
    /// player-loop frames, so these tests run one after another.
    /// </summary>
    [Collection(UnityCollection.Name)]
    public class ProfileProviderTests
    {
        [Fact]
        public void CorruptedProfileIsReportedAndDeleted()
        {
            using var env = new ProfilesEnv();
            env.Container.Resolve<ProfileProvider>().CreateProfile("Ann");
            var file = Path.Combine(env.ProfilesPath, "Ann.profile");
            // Plain text in place of a serialized profile, so the next provider cannot load Ann.
            File.WriteAllText(file, "not a profile");

            var next = env.NewProvider();

            Assert.True(next.CurrentProfileCorrupted);
            Assert.Equal("Ann", next.CorruptedProfileName);
            Assert.False(File.Exists(file));
            Assert.DoesNotContain("Ann", next.ProfileNames);
        }

        [Fact]
        public void TheLastProfileDeletedLeavesNoActivePlayer()
        {
            using var env = new ProfilesEnv();
            var provider = env.Container.Resolve<ProfileProvider>();
            provider.CreateProfile("Ann");

            provider.DeleteProfile("Ann");

            Assert.Null(provider.ActiveProfileName);
            Assert.False(File.Exists(Path.Combine(env.ProfilesPath, "Ann.profile")));
            // A fresh provider on the same folder shows that no active player was kept for the
            // next start.
            Assert.Null(env.NewProvider().ActiveProfileName);
        }
    }
}
