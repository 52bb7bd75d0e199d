using System;
using System.Collections.Generic;
using System.Linq;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using Unity.Core;
using Unity.Entities;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // A level's World as the scene's default, its prefabs under an inactive holder, the systems a test runs stepped frame by
    // frame at 30 fps, and a container under the profiles' one (or a bare one without profiles) for the level's states.
    public sealed class LevelEnv : IDisposable
    {
        /// <summary>
        /// One frame at 30 fps; 30 frames make one second of level time.
        /// </summary>
        public const float Frame = 1f / 30f;
        private GameObject _prefabs;
        private double _elapsed;

        public LevelEnv()
        {
            Profiles = new ProfilesEnv();
            // A child container, so the level's bindings resolve the profiles' bindings too.
            Container = new DiContainer(Profiles.Container);
            World = new World("Level");
            // Objects converted or injected by default go into this World.
            World.DefaultGameObjectInjectionWorld = World;
        }

        public World World { get; }
        public EntityManager Manager => World.EntityManager;
        public ProfilesEnv Profiles { get; }
        public DiContainer Container { get; }
        public ComponentSystemBase[] Systems { get; set; } = new ComponentSystemBase[0];
        public List<GameObject> Roots { get; } = new List<GameObject>();

        // The level's states as LevelInstaller binds them: the World, the description, the achievements tracker and the LevelState.
        public DiContainer BindLevel(ILevelDescription description)
        {
            Container.BindInstance(World);
            Container.Bind<ILevelDescription>().FromInstance(description);
            Container.Bind<AchievementsTracker>().AsSingle();
            Container.BindInterfacesAndSelfTo<LevelState>().AsSingle();
            return Container;
        }

        // The inactive holder of the level's prefabs, made on first use.
        public Transform Prefabs
        {
            get
            {
                if (_prefabs == null)
                {
                    _prefabs = new GameObject("Prefabs");
                    // Inactive, so the prefabs parented under it never run.
                    _prefabs.SetActive(false);
                }
                return _prefabs.transform;
            }
        }

        /// <summary>
        /// Throws unless exactly one entity has T.
        /// </summary>
        public Entity Singleton<T>() => Manager.CreateEntityQuery(ComponentType.ReadOnly<T>()).GetSingletonEntity();

        public void Frames(int count)
        {
            for (var i = 0; i < count; i++)
            {
                // The player loop runs first; the systems then see the time advanced by this
                // frame.
                PlayerLoop.RunFrame(Frame);
                _elapsed += Frame;
                World.SetTime(new TimeData(_elapsed, Frame));
                foreach (var system in Systems) system.Update();
            }
        }

        public void Dispose()
        {
            // Object.Destroy takes effect only at the end of a frame, hence the frame run before
            // the World is disposed.
            foreach (var go in Object.FindObjectsOfType<ConvertToEntity>().Select(c => c.gameObject).Concat(Roots)) Object.Destroy(go);
            if (_prefabs != null) Object.Destroy(_prefabs);
            PlayerLoop.RunFrame(Frame);
            World.Dispose();
            // The profiles go last, because the level's container sits under theirs.
            Profiles.Dispose();
        }

        /// <summary>
        /// An array with only the given key set; the other keys keep their default values.
        /// </summary>
        public static EnumedArray<T, TEnum> One<T, TEnum>(TEnum key, T value) where TEnum : struct, Enum
        {
            var array = new EnumedArray<T, TEnum>();
            array.SetValue(key, value);
            return array;
        }

        // A level UI object under its parent; a GameUiElement animates in 0.1 s by scale.
        public static T Ui<T>(string name, GameObject parent) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            // False keeps the local position and scale rather than the world ones.
            go.transform.SetParent(parent.transform, false);
            var component = go.GetComponent<T>() ?? go.AddComponent<T>();
            if (component is GameUiElement element) element.Set("_animationTime", 0.1f).Set("_animationType", GameUiElementAnimation.Scale);
            return component;
        }
    }
}
