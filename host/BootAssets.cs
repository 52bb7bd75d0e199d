// The boot assets: the ScenesInstaller (preloader prefab and the scenes' names) and the AudioInstaller (music prefab and mixer).
using System;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Scenes;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using GameOn.SceneField;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;

namespace FarmFrenzy.Host
{
    /// <summary>
    /// Builds the two installers the boot context takes; each call makes new assets rather than
    /// reusing earlier ones.
    /// </summary>
    public static class BootAssets
    {
        public static ScenesInstaller ScenesInstaller()
        {
            var prefab = Build.Prefab("Preloader", true);
            // Background, logo and bar are all made by Element; only the background animates by
            // colour, the logo and bar by scale, and the background is painted black.
            var background = Element("Background", prefab.transform, GameUiElementAnimation.Color);
            background.GetComponent<Image>().color = Color.black;
            var logo = Element("Logo", prefab.transform, GameUiElementAnimation.Scale);
            var bar = Element("Bar", prefab.transform, GameUiElementAnimation.Scale);
            // The progress image is a child of the bar, so it moves and scales with it.
            var progress = Build.Ui("Progress", bar.transform).Add<Image>();
            prefab.Add<Preloader>()
                .Set("_background", background)
                .Set("_logo", logo)
                .Set("_bar", bar)
                .Set("_progress", progress);

            // One scene for each weather value, named by Scenes.Level, so every weather has an
            // entry.
            var levelScenes = Build.New<EnumedArray<SceneField, LevelWeather>>();
            foreach (LevelWeather weather in Enum.GetValues(typeof(LevelWeather)))
                levelScenes.SetValue(weather, Scene(Scenes.Level(weather)));
            var gameScenes = Build.New<GameScenes>(
                "_metaScene", Scene(Scenes.Meta),
                "_achievementsScene", Scene(Scenes.Achievements),
                "_creditsScene", Scene(Scenes.Credits),
                "_levelScenes", levelScenes);

            return Build.Asset<ScenesInstaller>()
                .Set("_preloaderPrefab", prefab)
                .Set("_gameScenes", gameScenes);
        }

        public static AudioInstaller AudioInstaller()
        {
            // The mixer gets a Music and a Sounds group and both volume parameters start at 0;
            // only the Music group is routed to in this method.
            var mixer = new AudioMixer { name = "GameMixer" };
            var musicGroup = mixer.AddGroup("Music");
            mixer.AddGroup("Sounds");
            mixer.SetFloat("MusicVolume", 0f);
            mixer.SetFloat("SoundsVolume", 0f);

            var prefab = Build.Prefab("GameMusic");
            var source = prefab.Add<AudioSource>();
            // The music source does not start by itself, loops once started, and plays through the
            // Music group made above.
            source.playOnAwake = false;
            source.loop = true;
            source.outputAudioMixerGroup = musicGroup;
            // Both music clips are blank; only their names tell them apart.
            prefab.Add<GameMusic>()
                .Set("_audioSource", source)
                .Set("_mainMusic", Build.BlankClip("MainMusic"))
                .Set("_gameMusic", Build.BlankClip("GameMusic"));

            return Build.Asset<AudioInstaller>()
                .Set("_musicPrefab", prefab)
                .Set("_audioMixer", mixer);
        }

        /// <summary>
        /// Every preloader element gets an Image and a GameUiElement whose animation of the given
        /// kind lasts 0.3 s.
        /// </summary>
        private static GameUiElement Element(string name, Transform parent, GameUiElementAnimation animation)
        {
            var go = Build.Ui(name, parent);
            go.Add<Image>();
            return go.Add<GameUiElement>()
                .Set("_animationTime", 0.3f)
                .Set("_animationType", animation);
        }

        /// <summary>
        /// A SceneField that holds only the scene's name.
        /// </summary>
        private static SceneField Scene(string name) => Build.New<SceneField>("_sceneName", name);
    }
}
