using System.IO;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap;
using FarmFrenzy.MetaMap.Main;
using FarmFrenzy.Scenes;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using Xunit;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // The new player's name window, deleting a player and the settings window, on the game's profile installers.
    public class PlayerProfilesTests
    {
        [Fact]
        public void NewPlayerWindowTakesOnlyAFreeNameAndGreetsTheCreatedPlayer()
        {
            using var env = new ProfilesEnv();
            // The meta scene's container, with the Preloader the windows are injected with (not woken here).
            var scene = new DiContainer(env.Container);
            var preloader = new GameObject("Preloader");
            preloader.SetActive(false);
            scene.BindInstance(new LevelsList());
            scene.BindInstance(new GameScenes());
            scene.Bind<Preloader>().FromInstance(preloader.AddComponent<Preloader>());

            var go = Window("NewPlayerWindow");
            var input = Child<TMP_InputField>(go, "InputField");
            var ok = Child<Button>(go, "Ok");
            var cancel = Child<Button>(go, "Cancel");
            var label = Child<TextMeshProUGUI>(go, "PlayerName");
            var window = go.AddComponent<PlayerNameWindow>().Set("_animationTime", 0.1f).Set("_animationType", GameUiElementAnimation.Scale)
                .Set("_inputField", input).Set("_okButton", ok).Set("_cancelButton", cancel)
                .Set("_playerName", label.gameObject.AddComponent<PlayerName>().Set("_label", label));
            input.onValueChanged.AddListener(_ => window.OnInputChange());
            scene.InjectGameObject(go);
            var confirmed = false;

            window.ShowConfirmation("Enter your name", () => confirmed = true, null);
            Assert.False(ok.interactable);
            Assert.False(cancel.interactable);
            input.text = "  ";
            Assert.False(ok.interactable);
            input.text = "Ann";
            Assert.True(ok.interactable);
            window.Ok();
            for (var i = 0; i < 10; i++) PlayerLoop.RunFrame(0.05f);

            Assert.True(confirmed);
            Assert.False(go.activeSelf);
            Assert.Equal("Hello Ann!", label.text);
            Assert.Equal("Ann", env.NewProvider().ActiveProfileName);

            window.Show();
            Assert.True(cancel.interactable);
            input.text = "aNN";
            Assert.False(ok.interactable);

            Object.Destroy(go);
            Object.Destroy(preloader);
        }

        [Fact]
        public void DeletingTheActivePlayerSwitchesToTheOtherForTheNextRun()
        {
            using var env = new ProfilesEnv();
            var provider = env.Container.Resolve<ProfileProvider>();
            provider.CreateProfile("Ann");
            provider.CreateProfile("Bob");

            provider.DeleteProfile("Bob");

            Assert.Equal("Ann", provider.ActiveProfileName);
            Assert.False(File.Exists(Path.Combine(env.ProfilesPath, "Bob.profile")));
            var next = env.NewProvider();
            Assert.Equal(new[] { "Ann" }, next.ProfileNames);
            Assert.Equal("Ann", next.ActiveProfileName);
        }

        [Fact]
        public void SettingsWindowSetsTheMusicVolumeAndTutorialAndKeepsThemInTheProfile()
        {
            using var env = new ProfilesEnv();
            env.Container.Resolve<ProfileProvider>().CreateProfile("Ann");
            var go = Window("SettingsWindow");
            go.SetActive(false);
            var music = Child<Slider>(go, "MusicSlider");
            var tutorial = Child<Toggle>(go, "TutorialToggle");
            var window = go.AddComponent<SettingsWindow>().Set("_animationTime", 0.1f).Set("_animationType", GameUiElementAnimation.Scale)
                .Set("_musicSlider", music).Set("_soundsSlider", Child<Slider>(go, "SoundsSlider"))
                .Set("_fullscreenToggle", Child<Toggle>(go, "FullscreenToggle")).Set("_cursorToggle", Child<Toggle>(go, "CursorToggle"))
                .Set("_tutorialToggle", tutorial).Set("_sliderAudioSource", Child<AudioSource>(go, "SliderAudioSource"));
            music.onValueChanged.AddListener(_ => window.OnMusicSliderChanged());
            tutorial.onValueChanged.AddListener(_ => window.OnTutorialChanged());
            env.Container.InjectGameObject(go);

            window.Show();
            Assert.Equal(1f, music.value);
            Assert.True(tutorial.isOn);
            music.value = 0.25f;
            tutorial.isOn = false;

            env.Container.Resolve<AudioMixer>().GetFloat("MusicVolume", out var volume);
            Assert.Equal(-37.5f, volume);
            var kept = env.NewProvider().ActiveProfile.ProfileApplicationSettings;
            Assert.Equal(0.25f, kept.MusicVolume);
            Assert.True(kept.IgnoreTutorial);

            Object.Destroy(go);
        }

        private static GameObject Window(string name) => new GameObject(name, typeof(RectTransform));

        private static T Child<T>(GameObject parent, string name) where T : Component
        {
            var go = new GameObject(name, typeof(RectTransform));
            go.transform.SetParent(parent.transform, false);
            return go.AddComponent<T>();
        }
    }
}
