using System;
using System.IO;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.LevelUI;
using FarmFrenzy.LevelUI.RendererHighlight;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using Unity.Core;
using Unity.Entities;
using UnityEngine;
using UnityEngine.Audio;
using Xunit;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    [Collection(UnityCollection.Name)]
    public class SmallPartsTests
    {
        // The smaller parts on a player's way: texts from the shipped locale file; FX for an action (goods picked up, water
        // drops on the field, a not-allowed one once the well is empty); the cheat file (key Alpha2 adds money only with
        // it); day 5's cold a minute in: two animals freeze (they live on while the others starve; a click spawns ice FX).
        [Fact]
        public void LocalizedTextsFxCheatFileAndDayFivesColdAtItsTime()
        {
            var locale = File.ReadLines(Path.Combine(AppContext.BaseDirectory, "StreamingAssets", "Localization", "English", "locale.csv"))
                .Select(l => l.Split(';')).Where(f => f.Length > 1).ToDictionary(f => f[0], f => f[1]);
            using (var game = new Game())
            {
                Assert.Contains("Canvas/NewPlayerWindow/QuestionLabel: " + locale["ui_enter_name"], game.Do("wait 10", "texts"));
                game.Do("type InputField Ann", "press Ok", "wait 1");
                Assert.Contains("Canvas/SettingsWindow/Title: " + locale["ui_settings"], game.Do("press MainScreenBottom/Settings", "wait 1", "texts"));
                game.Do("toggle TutorialToggle off", "press SettingsWindow/Hide", "wait 1");
                Assert.Contains("Canvas/CalendarWindow/SeasonLabel: " + locale["ui_season_spring"], game.Do("press MainToMeta", "wait 1", "texts"));
                game.Do("press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
                Assert.Contains("LevelUi/TutorialWindow/Cloud/Label: " + locale["dialog_level1_1"], game.Do("texts"));
                game.Do("press TutorialWindow/Close", "wait 1", "press TutorialWindow/Close");
                game.Until("  Egg(Clone)\n", "objects Egg(Clone)");
                Assert.Contains("  FxGoodsGather(Clone)\n", game.Do("wait 2", "click Egg(Clone)#1", "objects Fx"));

                Assert.Contains("  FxWaterDrops(Clone)\n", game.Do("click GrassField(Clone)", "objects Fx"));
                Assert.DoesNotContain("  Fx", game.Do("wait 2", "objects Fx"));
                game.Do("click GrassField(Clone)", "click GrassField(Clone)", "click GrassField(Clone)", "wait 2");
                Assert.Contains("  FxActionNotAllowed(Clone)\n", game.Do("click GrassField(Clone)", "objects Fx"));
                Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 250", game.Do("key Alpha2", "wait 1", "texts"));
            }

            using (var game = new Game(cheats: true).NewPlayer("Bob").TutorialsOff())
            {
                game.Do("press MainToMeta", "wait 1");
                for (var day = 1; day <= 4; day++) game.WinDay();
                game.StartDay();
                Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 1600", game.Do("key Alpha2", "wait 1", "texts"));
                // Left unfed, the day's four animals are gone before the cold: none of them froze.
                Assert.Contains("LevelUi/AnimalCounter: Animals count: 0", game.Do("wait 40", "texts"));
                Assert.Contains("LevelUi/AnimalCounter: Animals count: 3", game.Do("press BuyDuck", "press BuyDuck", "press BuyDuck", "wait 1", "texts"));
                Assert.Contains("LevelUi/AnimalCounter: Animals count: 2", game.Do("wait 35", "texts"));
                Assert.Contains("  FxIceClick(Clone)\n", game.Do("click Duck(Clone)#1", "click Duck(Clone)#2", "objects Fx"));
            }
        }

        // With no folder for the system's language nor English, the locale is read from the Default folder.
        [Fact]
        public void LocaleFallsBackToDefaultWhenTheLanguageFolderIsMissing()
        {
            var root = Path.Combine(Path.GetTempPath(), "ff-tests-" + Guid.NewGuid().ToString("N"));
            var locale = Directory.CreateDirectory(Path.Combine(root, "Localization", "Default")).FullName;
            File.WriteAllText(Path.Combine(locale, "locale.csv"), "ui_settings;Settings\n");
            Application.SetStreamingAssetsPath(root);
            var provider = new LocalizationProvider(new LocalizedImagesList().Set("_images", new string[0]));
            for (var i = 0; i < 5; i++) PlayerLoop.RunFrame(0.02f);
            Assert.Equal("Settings", provider.GetString("ui_settings"));
            Directory.Delete(root, true);
        }

        // The settings' volumes reach the mixer (silence below the threshold); a scene change fades out, then back in.
        [Fact]
        public void VolumesReachTheMixerAndFadeBackAfterASceneChange()
        {
            using var env = new ProfilesEnv();
            var provider = env.Container.Resolve<ProfileProvider>();
            var mixer = env.Container.Resolve<AudioMixer>();
            var audio = env.Container.Resolve<AudioService>();
            provider.CreateProfile("Anna");
            provider.ActiveProfile.ProfileApplicationSettings.MusicVolume = 0.6f;
            provider.ActiveProfile.ProfileApplicationSettings.SoundVolume = 0f;
            provider.SetProfileSettings(false, false, true, true);
            float Volume(string name) => mixer.GetFloat(name, out var value) ? value : float.NaN;
            Assert.Equal(-20f, Volume("MusicVolume"), 3);
            Assert.Equal(-100f, Volume("SoundsVolume"));

            audio.FadeOut();
            Assert.Equal(-100f, Volume("MusicVolume"));
            env.Container.Resolve<GameMusic>().StartCoroutine(audio.FadeIn());
            PlayerLoop.RunFrame(0.02f);
            Assert.InRange(Volume("MusicVolume"), -50f, -45f);
            for (var i = 0; i < 70; i++) PlayerLoop.RunFrame(0.02f);
            Assert.Equal(-20f, Volume("MusicVolume"), 3);
            Assert.Equal(-100f, Volume("SoundsVolume"));
        }

        // A duck's last bite leaves its grass with no health (for the field to take away); an animal the level removes (a
        // foal grown into a horse) leaves the World when the simulation's command buffers play back.
        [Fact]
        public void LastBiteEmptiesTheGrassAndARemovedAnimalLeavesTheWorld()
        {
            using var world = new World("Level");
            var manager = world.EntityManager;
            var grass = manager.CreateEntity();
            manager.AddComponentData(grass, new GrassHealthData { CurrentValue = 0.5f });
            var duck = manager.CreateEntity();
            manager.AddComponentData(duck, new AnimalEatStateData());
            manager.AddComponentData(duck, new ProducingAnimalSettingsData().Set("_eatPerSecond", 25f));
            manager.AddComponentData(duck, new AnimalGrassTargetData { GrassEntity = grass });
            manager.AddComponentData(duck, new AnimalHealthData { CurrentHealth = 40f });
            world.SetTime(new TimeData(0.1, 0.1f));
            world.GetOrCreateSystem<StateSystemEat>().Update();
            Assert.Equal(0f, manager.GetComponentData<GrassHealthData>(grass).CurrentValue);
            Assert.Equal(40.5f, manager.GetComponentData<AnimalHealthData>(duck).CurrentHealth);

            var animals = new EnumedArray<LevelAnimalSettings, LevelAnimal>();
            foreach (LevelAnimal animal in Enum.GetValues(typeof(LevelAnimal))) animals.SetValue(animal, new LevelAnimalSettings());
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_animalsSettings", animals);
            new LevelAnimalsState(world, new LevelAnimalsPrefabs(), level).RemoveAnimal(LevelAnimal.Foal, new GameObject("Foal").transform, duck);
            world.GetExistingSystem<EndSimulationEntityCommandBufferSystem>().Update();
            Assert.False(manager.Exists(duck));
        }

        // The pointer moves onto a frozen duck (its collider is on only while frozen): it lights up to white, and fades
        // back once the pointer leaves.
        [Fact]
        public void HoveredFrozenAnimalIsHighlightedAndFadesBack()
        {
            using var world = new World("Level");
            var input = world.GetOrCreateSystem<BeginInputSystemGroup>();
            input.AddSystemToUpdateList(world.GetOrCreateSystem<PointerOverSystem>());
            var ui = world.GetOrCreateSystem<UISystemGroup>();
            foreach (var type in new[] { typeof(StartHighlightSystem), typeof(StopHighlightSystem), typeof(RendererHighlightInSystem), typeof(RendererHighlightOutSystem) })
                ui.AddSystemToUpdateList(world.GetOrCreateSystem(type));
            ui.SortSystemUpdateList();
            var camera = new GameObject("Main Camera", typeof(Camera)) { tag = "MainCamera" };
            camera.transform.position = new Vector3(0f, 10f, -10f);
            camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            var duck = new GameObject("Duck", typeof(BoxCollider));
            new GameObject("BearTrigger", typeof(BearTriggerHandler)) { layer = 2 }.transform.SetParent(duck.transform);
            var model = new GameObject("Model", typeof(MeshRenderer)).GetComponent<MeshRenderer>();
            model.transform.SetParent(duck.transform);
            model.sharedMaterial = new Material(Shader.Find("Standard")) { color = new Color(0.2f, 0.4f, 0.6f) };
            // Converted and injected as the animal's prefab is: its installer, then the GameObject's components.
            var entity = world.EntityManager.CreateEntity();
            ScriptableObject.CreateInstance<ProducingAnimalProxyInstaller>().Install(duck, entity, world.EntityManager, null);
            foreach (var component in duck.GetComponents<Component>())
                world.EntityManager.AddComponentObject(entity, component);
            duck.GetComponent<BoxCollider>().enabled = true;
            BlackRect.IgnoreRenderer = false;
            void Run(Vector3 pointer)
            {
                Input.SetMousePosition(pointer);
                for (var i = 0; i < 12; i++)
                {
                    PlayerLoop.RunFrame(0.05f);
                    input.Update();
                    ui.Update();
                }
            }

            Run(camera.GetComponent<Camera>().WorldToScreenPoint(duck.transform.position));
            Assert.Equal(Color.white, model.material.color);
            Assert.True(world.EntityManager.HasComponent<RendererHighlightedData>(entity));
            Run(Vector3.zero);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f), model.material.color);
            Assert.False(world.EntityManager.HasComponent<RendererHighlightOutData>(entity));

            Object.Destroy(duck);
            Object.Destroy(camera);
            PlayerLoop.RunFrame(0.02f);
        }
    }
}
