// A level scene (one per weather), built in code as its scene file would load: the main camera over the field, the
// ambient animator, the SceneContext with the level's installers and its LevelInstaller, the level UI (LevelUi) and the
// tutorial steps. The field, buildings, animals and goods are spawned by the game itself from the installers' prefabs.
using System.Linq;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Level;
using FarmFrenzy.Tutorial;
using UnityEngine;
using Zenject;
using B = FarmFrenzy.Host.Build;

namespace FarmFrenzy.Host
{
    public static class LevelScene
    {
        // The installers are assets: every load of a level scene gets the same ones.
        private static ScriptableObjectInstaller[] _installers;

        public static void Build(LevelWeather weather)
        {
            var camera = B.Go("Main Camera").At(new Vector3(0f, 40f, -40f));
            camera.transform.rotation = Quaternion.Euler(45f, 0f, 0f);
            camera.tag = "MainCamera";
            camera.Add<Camera>();
            camera.Add<CameraRatio>();

            // The day passes over the level's time (LevelInstaller sets the speed from the state's length).
            var ambient = B.Go("Ambient").Add<Animator>();
            ambient.DefineState("Day", 300f);
            if (weather == LevelWeather.Rainy) B.Go("Rain");

            var installer = B.Go("LevelInstaller").Add<LevelInstaller>().Set("_ambientAnimator", ambient);
            var context = B.Go("SceneContext").Add<SceneContext>();
            context.ScriptableObjectInstallers.AddRange(_installers ??= LevelAssets.Installers().ToArray());
            context.Installers.Add(installer);

            LevelUi.Create();

            // Each step removes itself unless its level is the one played.
            var tutorials = B.Go("Tutorials");
            tutorials.Add<TutorialLevel1>();
            tutorials.Add<TutorialLevel2>();
            tutorials.Add<TutorialLevel3>();
            tutorials.Add<TutorialLevel4>();
            tutorials.Add<TutorialLevel5>();
            tutorials.Add<TutorialLevel6>();
            tutorials.Add<TutorialLevel7>();
            tutorials.Add<TutorialLevel8>();
            tutorials.Add<TutorialLevel9>();
            tutorials.Add<TutorialLevel13>();
            tutorials.Add<TutorialLevel16>();
            tutorials.Add<TutorialLevel19>();
            tutorials.Add<TutorialLevel22>();
            tutorials.Add<TutorialLevel23>();
            tutorials.Add<TutorialLevel25>();
            tutorials.Add<TutorialLevel28>();
            tutorials.Add<TutorialLevel31>();
        }
    }
}
