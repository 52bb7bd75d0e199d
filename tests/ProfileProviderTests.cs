using System.IO;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Profiles;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class ProfileProviderTests
    {
        [Fact]
        public void SavedUpgradeLoadsBackInTheNextRun()
        {
            using var env = new ProfilesEnv();
            var provider = env.Container.Resolve<ProfileProvider>();
            provider.CreateProfile("Ann");
            provider.ActiveProfile.ProfileUpgrades.BuildingUpgrades.SetValue(LevelBuilding.Car, LevelBuildingGrade.Grade3);
            provider.SaveActiveProfile();

            var next = env.NewProvider();

            Assert.False(next.CurrentProfileCorrupted);
            Assert.Equal("Ann", next.ActiveProfileName);
            Assert.Equal(LevelBuildingGrade.Grade3, next.ActiveProfile.ProfileUpgrades.BuildingUpgrades.GetValue(LevelBuilding.Car));
        }

        [Fact]
        public void CorruptedProfileIsReportedAndDeleted()
        {
            using var env = new ProfilesEnv();
            env.Container.Resolve<ProfileProvider>().CreateProfile("Ann");
            var file = Path.Combine(env.ProfilesPath, "Ann.profile");
            File.WriteAllText(file, "not a profile");

            var next = env.NewProvider();

            Assert.True(next.CurrentProfileCorrupted);
            Assert.Equal("Ann", next.CorruptedProfileName);
            Assert.False(File.Exists(file));
            Assert.DoesNotContain("Ann", next.ProfileNames);
        }
    }
}
