/*
 * Runs the startup splash sequence. On Android and iOS it goes straight to the meta scene.
 * Elsewhere it reads a splash list from StreamingAssets, loads every image, shows them one by one
 * through _logoElement and then loads the meta scene. On every platform it also picks a quality
 * level from the hardware and screen size.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using FarmFrenzy.Scenes;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.UI {
    public class Splash : MonoBehaviour {
        [Inject] private Preloader _preloader;

        [SerializeField] private Image _logo;
        [SerializeField] private GameUiElement _logoElement;

        private Queue<SplashImage> _splashes;
        private Coroutine _splashCoroutine;
        private bool _canSkip;

        private void Start() {
            var platform = Application.platform;
            if (platform == RuntimePlatform.Android ||
                platform == RuntimePlatform.IPhonePlayer) {
                _preloader.LoadMetaScene();
            }
            else {
                _splashes = new Queue<SplashImage>();
                var splashPath = Path.Combine(Application.streamingAssetsPath, "Splash");
                var config = File.ReadAllLines(Path.Combine(splashPath, "config.csv"));
                foreach (var line in config) {
                    // Empty lines and lines starting with # are skipped; other lines are
                    // name;duration;stretch, for example logo.png;2.5;true, and the duration is
                    // parsed culture-invariantly so the dot is the decimal mark.
                    if (line.Length == 0 || line[0] == '#') continue;
                    var parts = line.Split(';');
                    var image = new SplashImage {
                        ImageName = parts[0],
                        Duration = float.Parse(parts[1], CultureInfo.InvariantCulture),
                        Stretch = bool.Parse(parts[2])
                    };
                    _splashes.Enqueue(image);
                }

                StartCoroutine(LoadSplashes(_splashes));
            }

            AutoChooseQualityLevel();
        }

        private void AutoChooseQualityLevel() {
            var shaderLevel = SystemInfo.graphicsShaderLevel;
            var vram = SystemInfo.graphicsMemorySize;
            var processorsCount = SystemInfo.processorCount;

            // The hardware score starts from the shader level and is multiplied by 2 or 3 for 3+
            // or 6+ cores, then doubled at 512 MB VRAM or more or halved at 128 MB or less; shader
            // level 45, 4 cores and 2048 MB give 3000 * 2 * 2 = 12000.
            int power = 0;
            if (shaderLevel < 10) {
                power = 1000;
            }
            else if (shaderLevel < 20) {
                power = 1300;
            }
            else if (shaderLevel < 30) {
                power = 2000;
            }
            else {
                power = 3000;
            }

            if (processorsCount >= 6) {
                power *= 3;
            }
            else if (processorsCount >= 3) {
                power *= 2;
            }

            if (vram >= 512) {
                power *= 2;
            }
            else if (vram <= 128) {
                power /= 2;
            }

            var width = Screen.width;
            var height = Screen.height;

            var framesPerSecond = 30;
            // Demand is the pixel count plus a quarter of 800x600, at 30 fps: 1920x1080 gives
            // (2073600 + 120000) * 0.00003, about 65.8.
            var pixelPower = width * height + 800 * 600 * 0.25f;
            var requiredPower = pixelPower * (framesPerSecond / 1000000f);

            var thresholdMul = new float[] {5f, 30f, 80f, 130f, 200f, 320f};

            int i;
            var qualitiesCount = QualitySettings.names.Length - 1;
            // Stops at the first level whose next multiplier covers the score: with demand 65.8
            // the bounds are 1974, 5265, 8555 and 13162, so a score of 12000 gets level 3; if no
            // bound fits, the last level is used.
            for (i = 0; i < qualitiesCount; ++i) {
                if (power <= requiredPower * thresholdMul[i + 1]) break;
            }

            Debug.Log($"{width}x{height} need {requiredPower} has {power} = {QualitySettings.names[i]} level");

            QualitySettings.SetQualityLevel(i);
        }
        
        private IEnumerator LoadSplashes(IEnumerable<SplashImage> splashes) {
            foreach (var splash in splashes) {
                var imagePath = Path.Combine(Application.streamingAssetsPath, "Splash/" + splash.ImageName);
                // The loop waits for each file URL request before decoding it, so images load one
                // at a time in config order.
                var request = new WWW($"file://{imagePath}");
                yield return request;
                // LoadImageIntoTexture resizes this 1x1 texture to the image's own size.
                var texture = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                request.LoadImageIntoTexture(texture);
                request.Dispose();
                splash.Image = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
            }

            _canSkip = true;
            _splashCoroutine = StartCoroutine(ShowNextSplash());
        }
        
        public void ClickSplash() {
            // _canSkip stays false until the fade-out ends, so clicks during it are ignored; the
            // next splash then starts with no one-second gap.
            if (!_canSkip) return;
            _canSkip = false;
            if (_splashCoroutine != null) {
                StopCoroutine(_splashCoroutine);
            }

            _logoElement.Hide(false, () => {
                _splashCoroutine = StartCoroutine(ShowNextSplash());
                _canSkip = true;
            });
        }

        private IEnumerator ShowNextSplash() {
            while (_splashes.Count > 0) {
                var splash = _splashes.Dequeue();
                _logo.sprite = splash.Image;
                if (splash.Stretch) {
                    _logo.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal,
                        ((RectTransform) transform).rect.width);
                    _logo.rectTransform.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical,
                        ((RectTransform) transform).rect.height);
                }
                else {
                    _logo.SetNativeSize();
                }

                _logo.color = Color.white;
                _logoElement.Show(false);
                // Each splash stays for its configured seconds in scaled time, then gets one
                // second to fade out before the next one.
                yield return new WaitForSeconds(splash.Duration);
                _logoElement.Hide(false);
                yield return new WaitForSeconds(1f);
            }

            _preloader.LoadMetaScene();
        }

        private class SplashImage {
            public string ImageName;
            public float Duration;
            public Sprite Image;
            public bool Stretch;
        }
    }
}
