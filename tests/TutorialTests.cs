using System;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.Tutorial;
using FarmFrenzy.UI;
using TMPro;
using Unity.Core;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;

namespace FarmFrenzy.Tests
{
    // Day 1's tutorial as the level scene joins it: TutorialLevel1 on its object, the TutorialWindow, and the pointer
    // systems run where the player loop has them (initialization before the scripts, the clean-up after them), over a
    // grass field and a water pump that the camera sees.
    public class TutorialTests : IDisposable
    {
        private readonly LevelEnv _env = new LevelEnv();
        private readonly GameObject _scene = new GameObject("Scene");
        private readonly Action _initialization;
        private readonly Action _presentation;
        private readonly Camera _camera;
        private double _elapsed;

        public TutorialTests()
        {
            _env.Roots.Add(_scene);
            var world = _env.World;
            var input = new ComponentSystemBase[] { world.GetOrCreateSystem<PointerOverSystem>(), world.GetOrCreateSystem<PointerDownSystem>(), world.GetOrCreateSystem<PointerUpSystem>() };
            var cleanup = world.GetOrCreateSystem<PointerUpCleanupSystem>();
            PlayerLoop.Initializing += _initialization = () =>
            {
                world.SetTime(new TimeData(_elapsed += Frame, Frame));
                foreach (var system in input) system.Update();
            };
            PlayerLoop.LateUpdated += _presentation = () => cleanup.Update();
            var camera = new GameObject("Main Camera") { tag = "MainCamera" };
            camera.transform.SetParent(_scene.transform);
            camera.transform.position = new Vector3(0f, 40f, 0f);
            camera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
            _camera = camera.AddComponent<Camera>();
        }

        [Fact]
        public void GrassStepPointsAtTheFieldHoldsOtherClicksAndPassesWhenTheFieldIsClicked()
        {
            var (window, close, field, pump) = StartDayOne();

            Frames(20);
            Assert.Equal("dialog_level1_1", window.CurrentTutorial.Text);
            Assert.True(close.Press());
            Frames(20);
            Assert.Equal("dialog_level1_2", window.CurrentTutorial.Text);
            Assert.True(close.Press());
            Frames(20);

            var step = window.CurrentTutorial;
            Assert.Equal("tutorial_level1_1", step.Text);
            Assert.Equal(field, step.TutorialEntity);
            Assert.False(close.gameObject.activeSelf);

            // A click on the pump is held while the step waits for the field.
            Click(new Vector3(15f, 0f, 0f));
            Frames(20);
            Assert.Same(step, window.CurrentTutorial);
            Assert.Equal(field, step.TutorialEntity);
            Assert.False(_env.Manager.HasComponent<PointerOverData>(pump));

            // The field's click passes the step; the next grass step follows it.
            Click(Vector3.zero);
            Frames(5);
            Assert.NotSame(step, window.CurrentTutorial);
            Assert.Equal("tutorial_level1_1", window.CurrentTutorial.Text);
        }

        [Fact]
        public void WithTutorialsOffOnlyTheDialogsShow()
        {
            _env.Container.Resolve<ProfileProvider>().ActiveProfile.ProfileApplicationSettings.IgnoreTutorial = true;
            var (window, close, _, _) = StartDayOne();

            Frames(20);
            Assert.Equal("dialog_level1_1", window.CurrentTutorial.Text);
            Assert.True(close.Press());
            Frames(20);
            Assert.True(close.Press());
            Frames(60);

            Assert.Null(window.CurrentTutorial);
            Assert.Equal(1f, Time.timeScale);
        }

        public void Dispose()
        {
            PlayerLoop.Initializing -= _initialization;
            PlayerLoop.LateUpdated -= _presentation;
            _env.Dispose();
            TimeScaleManager.ChangeScene();
        }

        // The level's objects and UI, injected before they wake, and the level started as the briefing starts it.
        private (TutorialWindow, Button, Entity, Entity) StartDayOne()
        {
            var field = Clickable("GrassField", Vector3.zero, 20f);
            _env.Manager.AddComponentData(field, new GrassFieldData());
            _env.Manager.AddComponentData(field, new NonUniformScale { Value = new float3(60f, 1f, 60f) });
            var pump = Clickable("WaterPump", new Vector3(15f, 0f, 0f), 4f);
            _env.Manager.AddComponentData(pump, new WaterPumpSettingsData());

            var ui = new GameObject("LevelUi", typeof(RectTransform));
            ui.transform.SetParent(_scene.transform);
            ui.SetActive(false);
            var settings = Ui<SettingsWindow>("SettingsWindow", ui);
            settings.gameObject.SetActive(false);
            var arrows = Ui<RectTransform>("Arrows", ui).gameObject;
            arrows.SetActive(false);
            var closeImage = Ui<GameUiElement>("Close", ui).gameObject.AddComponent<Image>();
            closeImage.gameObject.AddComponent<Button>();
            var cloud = Ui<GameUiElement>("Cloud", ui);
            var window = Ui<TutorialWindow>("TutorialWindow", ui)
                .Set("_arrowPrefab", Ui<GameUiElement>("Arrow", arrows).gameObject).Set("_cloud", cloud)
                .Set("_closeButtonImage", closeImage).Set("_label", Ui<TextMeshProUGUI>("Label", cloud.gameObject));

            var container = _env.BindLevel(ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_levelGoals", new LevelGoalDescription[0]));
            var tutorials = new GameObject("Tutorials");
            tutorials.transform.SetParent(_scene.transform);
            tutorials.SetActive(false);
            tutorials.AddComponent<TutorialLevel1>();
            container.InjectGameObject(ui);
            container.InjectGameObject(tutorials);
            ui.SetActive(true);
            tutorials.SetActive(true);
            Frames(1);
            container.Resolve<LevelState>().StartLevel();
            return (window, closeImage.GetComponent<Button>(), field, pump);
        }

        private Entity Clickable(string name, Vector3 position, float size)
        {
            var go = new GameObject(name);
            go.transform.SetParent(_scene.transform);
            go.transform.position = position;
            go.AddComponent<BoxCollider>().size = new Vector3(size, 1f, size);
            var entity = _env.Manager.CreateEntity();
            _env.Manager.AddComponentObject(entity, go.AddComponent<PointerColliderProxy>());
            _env.Manager.AddComponentObject(entity, go.transform);
            return entity;
        }

        // The pointer goes to the point's place on screen, the left button goes down and up.
        private void Click(Vector3 point)
        {
            Input.SetMousePosition(_camera.WorldToScreenPoint(point));
            Frames(1);
            Input.SetMouseButton(0, true);
            Frames(1);
            Input.SetMouseButton(0, false);
            Frames(2);
        }

        private static void Frames(int count)
        {
            for (var i = 0; i < count; i++) PlayerLoop.RunFrame(Frame);
        }
    }
}
