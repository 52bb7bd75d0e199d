using System;
using System.IO;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Disasters;
using FarmFrenzy.LevelUI;
using FarmFrenzy.LevelUI.RendererHighlight;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // Localization, audio, hover highlight and a level's disasters, through the game's own classes.
    public class SmallPartsTests
    {
        [Fact]
        public void DisastersComeAtTheirTime()
        {
            using var world = new World("Level");
            var bear = new GameObject("Bear");
            var disasters = new[] { Disaster(LevelDisasters.Bear, 30f, new Vector3(0f, 0f, 15f), 0), Disaster(LevelDisasters.Cold, 60f, Vector3.zero, 2) };
            var description = ScriptableObject.CreateInstance<ScriptableLevelDescription>()
                .Set("_levelGoals", new LevelGoalDescription[0]).Set("_disasters", disasters);
            var level = new LevelState(world, description).Set("_started", true);
            var prefabs = new EnumedArray<GameObject, LevelDisasters>();
            prefabs.SetValue(LevelDisasters.Bear, bear);
            var state = new LevelDisastersState(description, level, new LevelDisastersPrefabs().Set("_prefabs", prefabs));
            var animals = Enumerable.Range(0, 3).Select(i =>
            {
                var go = new GameObject("Duck", typeof(BoxCollider), typeof(Animator), typeof(NavMeshAgent));
                var trigger = new GameObject("BearTrigger", typeof(BoxCollider));
                trigger.transform.SetParent(go.transform);
                var freeze = go.AddComponent<AnimalFreeze>().Set("_bearCollider", trigger.GetComponent<BoxCollider>());
                freeze.Convert(world.EntityManager.CreateEntity(), world.EntityManager, null);
                return freeze;
            }).ToArray();
            void Run(int seconds)
            {
                for (var i = 0; i < seconds; i++)
                {
                    PlayerLoop.RunFrame(1f);
                    level.Tick();
                    state.Tick();
                }
            }

            Time.timeScale = 1f;
            Run(29);
            Assert.DoesNotContain(Object.AllLive.OfType<GameObject>(), g => g.name == "Bear(Clone)");
            Run(1);
            var spawned = Assert.Single(Object.AllLive.OfType<GameObject>(), g => g.name == "Bear(Clone)");
            Assert.Equal(new Vector3(0f, 0f, 15f), spawned.transform.position);
            Run(29);
            Assert.DoesNotContain(animals, a => a.Frozen);
            Run(2);
            Assert.Equal(2, animals.Count(a => a.Frozen));
            Assert.Equal(2, world.EntityManager.CreateEntityQuery(typeof(AnimalFrozenData)).CalculateEntityCount());

            foreach (var a in animals) Object.Destroy(a.gameObject);
            Object.Destroy(bear);
            Object.Destroy(spawned);
            PlayerLoop.RunFrame(0.02f);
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

        private static LevelDisasterSettings Disaster(LevelDisasters disaster, float time, Vector3 position, int frozen) =>
            new LevelDisasterSettings().Set("_disaster", disaster).Set("_timeFromStart", time).Set("_position", position).Set("_frozenAnimalsCount", frozen);
    }
}
