// The scenes the game loads, registered by name as builders of the objects each holds (see Build).
using System;
using FarmFrenzy.Core.Level;
using UnityEngine.SceneManagement;

namespace FarmFrenzy.Host
{
    public static class Scenes
    {
        public const string Preloader = "Preloader";
        public const string Meta = "Meta";
        public const string Achievements = "Achievements";
        public const string Credits = "Credits";

        public static string Level(LevelWeather weather) => "Level" + weather;

        public static void Register()
        {
            // As Zenject makes the project context when the first scene wakes, the objects its installers make
            // belong to that scene unless they are kept.
            SceneManager.RegisterScene(Preloader, () =>
            {
                ProjectAssets.CreateProjectContext();
                PreloaderScene.Build();
            });
            SceneManager.RegisterScene(Meta, MetaScene.Build);
            foreach (LevelWeather weather in Enum.GetValues(typeof(LevelWeather)))
                SceneManager.RegisterScene(Level(weather), () => LevelScene.Build(weather));
            SceneManager.RegisterScene(Achievements, AchievementsScene.Build);
            SceneManager.RegisterScene(Credits, CreditsScene.Build);
        }
    }
}
