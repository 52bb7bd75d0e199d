/*
 * Gives each test its own data folder under the system temp path and a Zenject container with the
 * audio and profiles installers, so profile code reads and writes real files. The constructor
 * points the streaming-assets and persistent-data paths into that folder before it installs
 * anything, then resolves the roots and runs one frame. Dispose destroys the music objects, runs a
 * frame and deletes the folder.
 */
using System;
using System.IO;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Tutorial;
using GameOn.EnumedArray;
using UnityEngine;
using UnityEngine.Audio;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // The game's audio and profile installers in a container, on a fresh data folder with a locale file, as the Preloader has them.
    public sealed class ProfilesEnv : IDisposable
    {
        /// <summary>
        /// A new GUID for each instance keeps the folders of different runs apart; Dispose deletes
        /// this one with everything in it.
        /// </summary>
        private readonly string _root = Path.Combine(Path.GetTempPath(), "ff-tests-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// Handed to the audio installer as its music prefab; Dispose destroys it and the GameMusic
        /// the container resolves.
        /// </summary>
        private readonly GameObject _musicPrefab = new GameObject("Music", typeof(GameMusic));

        public ProfilesEnv()
        {
            var locale = Directory.CreateDirectory(Path.Combine(_root, "streaming", "Localization", "English")).FullName;
            // A minimal English locale of two key;value lines.
            File.WriteAllText(Path.Combine(locale, "locale.csv"), "ui_hello;Hello\nui_hello_end;!\n");
            Application.SetStreamingAssetsPath(Path.Combine(_root, "streaming"));
            // Both paths stay inside _root; ProfilesPath points to a folder beside this data
            // folder, not inside it.
            Application.SetPersistentDataPath(Directory.CreateDirectory(Path.Combine(_root, "x", "data")).FullName);

            // The start profile, with its nested parts set through private fields: day 1 unlocked
            // and day 2 locked, empty upgrades, achievements and tutorial steps, no uncollected
            // coins, and full music and sound volume.
            var profile = new Profile()
                .Set("_profileLevels", new ProfileLevels().Set("_levelResults", new[] { LevelResult.Unlocked, LevelResult.Locked }))
                .Set("_profileUpgrades", new ProfileUpgrades()
                    .Set("_buildingUpgrades", new EnumedArray<LevelBuildingGrade, LevelBuilding>())
                    .Set("_metaBuildingLevels", new EnumedArray<MetaBuildingGrade, MetaBuilding>())
                    .Set("_animalCounts", new EnumedArray<int, MetaBuilding>()))
                .Set("_profileWallet", new ProfileWallet { UncollectedCoins = new int[0] })
                .Set("_profileApplicationSettings", new ProfileApplicationSettings { MusicVolume = 1f, SoundVolume = 1f })
                .Set("_profileAchievements", new ProfileAchievements().Set("_achievements", new EnumedArray<AchievementGrade, Achievement>()))
                .Set("_tutorials", new ProfileTutorials().Set("_steps", new EnumedArray<int, TutorialSteps>()));

            Container.Install(ScriptableObject.CreateInstance<AudioInstaller>()
                .Set("_musicPrefab", _musicPrefab)
                .Set("_audioMixer", new AudioMixer()));
            Container.Install(ScriptableObject.CreateInstance<ProfilesInstaller>()
                .Set("_testProfile", ScriptableObject.CreateInstance<TestProfile>())
                .Set("_startProfile", ScriptableObject.CreateInstance<StartProfile>().Set("_profile", profile))
                .Set("_localizedImagesList", new LocalizedImagesList().Set("_images", new string[0])));
            // Resolves the non-lazy bindings now, and one 0.02 s frame runs before a test uses the
            // container.
            Container.ResolveRoots();
            PlayerLoop.RunFrame(0.02f);
        }

        public DiContainer Container { get; } = new DiContainer();
        public string ProfilesPath => Path.Combine(_root, "x", "Farm Frenzy Refreshed", "SE");

        // A provider as the next run of the game makes it, on the same folder.
        public ProfileProvider NewProvider() =>
            new ProfileProvider(Container.Resolve<TestProfile>(), Container.Resolve<StartProfile>(), Container.Resolve<AudioService>());

        public void Dispose()
        {
            Object.Destroy(Container.Resolve<GameMusic>().gameObject);
            Object.Destroy(_musicPrefab);
            // Object.Destroy acts only at the end of a frame, so this frame runs before the folder
            // is deleted.
            PlayerLoop.RunFrame(0.02f);
            Directory.Delete(_root, true);
        }
    }
}
