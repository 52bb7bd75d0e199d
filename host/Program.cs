// The start: does the Unity player's part for the game's scripts, and no more. It sets the application's paths,
// builds the project context from the game's installers, registers the scenes as builders, runs the frame loop and
// takes a player's input as commands on standard input (see Commands and the README).
using System;
using System.IO;
using Unity.Entities;
using UnityEngine;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Host
{
    public static class Program
    {
        public const float FrameTime = 1f / 30f;

        public static int Main(string[] args)
        {
            var data = "userdata";
            for (var i = 0; i < args.Length - 1; i++)
                if (args[i] == "--data") data = args[i + 1];
            // As on a Linux player, the data folder is the product's folder inside the company's (DIR).
            Application.SetPersistentDataPath(Path.Combine(Path.GetFullPath(data), "Farm Frenzy"));
            Application.SetStreamingAssetsPath(Path.Combine(AppContext.BaseDirectory, "StreamingAssets"));
            Directory.CreateDirectory(Application.persistentDataPath);

            Start();
            return new Commands(Console.In, Console.Out).Run();
        }

        // Loads the first scene, as the player does at launch; the project context is made with it (see Scenes).
        public static void Start()
        {
            // The default world's groups run where Unity's player loop has them: initialization before the scripts'
            // Update, simulation after it, presentation after LateUpdate.
            PlayerLoop.Initializing += () =>
            {
                var world = World.DefaultGameObjectInjectionWorld;
                world.SetTime(new Unity.Core.TimeData(world.Time.ElapsedTime + Time.deltaTime, Time.deltaTime));
                world.GetExistingSystem<InitializationSystemGroup>().Update();
            };
            PlayerLoop.Updated += () => World.DefaultGameObjectInjectionWorld.GetExistingSystem<SimulationSystemGroup>().Update();
            PlayerLoop.LateUpdated += () => World.DefaultGameObjectInjectionWorld.GetExistingSystem<PresentationSystemGroup>().Update();
            Scenes.Register();
            Object.DontDestroyOnLoad(new GameObject("EventSystem").AddComponent<EventSystem>());
            UnityEngine.SceneManagement.SceneManager.LoadSceneNow(Scenes.Preloader);
        }

        public static void RunFrames(int count)
        {
            for (var i = 0; i < count; i++) PlayerLoop.RunFrame(FrameTime);
        }
    }
}
