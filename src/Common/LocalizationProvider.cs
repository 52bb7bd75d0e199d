/*
 * Loads translated strings and images for the system language and answers lookups by key. The
 * constructor starts loading on a temporary game object, so lookups return empty results until
 * parsing finishes. The public coroutine picks a platform-specific localization root and tries the
 * system language folder, then English, then Default. It parses a semicolon-separated key and
 * value file, then fetches each listed image from the folder last tried. The private overload
 * stores each attempt's text in a shared field that the public coroutine checks after every try.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Networking;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Common
{
    public class LocalizationProvider
    {
        /// <summary>
        /// Names of the image files to load for the chosen language, given at construction.
        /// </summary>
        private readonly LocalizedImagesList _localizedImagesList;
        
        private const string LocalizationPath = "Localization";

        /// <summary>
        /// Stays null until parsing is done; GetString and GetImage treat null as not yet loaded.
        /// </summary>
        private Dictionary<string, string> _currentLocale;
        private Dictionary<string, Sprite> _currentLocaleImages;

        /// <summary>
        /// Hosts the loading coroutine, because a plain class cannot run coroutines; it is
        /// destroyed once all images are loaded.
        /// </summary>
        private GameObject _loadGameObject;

        /// <summary>
        /// Result of the latest load attempt; null when the file is missing or the request failed.
        /// </summary>
        private string _localeText;
        private UnityWebRequest _localeLoader;
        
        public LocalizationProvider(LocalizedImagesList localizedImagesList)
        {
            _localizedImagesList = localizedImagesList;
            _loadGameObject = new GameObject();
            // Loading begins at once and runs over several frames.
            _loadGameObject.AddComponent<LoadLocaleMonoBehaviour>().StartCoroutine(LoadLocale());
        }

        public IEnumerator LoadLocale()
        {
            var language = Application.systemLanguage;

            string localePath, localeDir;
            string localizationPath;

            // Each platform stores streaming assets in a different layout, so the root is built as
            // a URL for that layout. Only the default branch produces a plain path.
            switch (Application.platform)
            {
                case RuntimePlatform.OSXPlayer:
                    localizationPath = "file://" + Application.dataPath + "/Resources/Data/StreamingAssets/Localization";
                    break;
                case RuntimePlatform.OSXEditor:
                    localizationPath = "file://" + Application.dataPath + "/StreamingAssets/Localization";
                    break;
                case RuntimePlatform.WindowsPlayer:
                case RuntimePlatform.WindowsEditor:
                    localizationPath = "file:///" + Application.dataPath + "/StreamingAssets/Localization";
                    break;
                case RuntimePlatform.IPhonePlayer:
                    localizationPath = "file://" + Application.dataPath + "/Raw/Localization";
                    break;
                case RuntimePlatform.Android:
                    localizationPath = "jar:file://" + Application.dataPath + "!/assets/Localization";
                    break;
                default:
                    // A plain path with no scheme, so the private overload reads it from disk
                    // instead of sending a web request.
                    localizationPath = Path.Combine(Application.streamingAssetsPath, LocalizationPath);
                    break;
            }

            // Folders are named after SystemLanguage enum names such as English, and each holds a
            // locale.csv.
            localeDir = Path.Combine(localizationPath, language.ToString());
            localePath = Path.Combine(localeDir, "locale.csv");

            // Yielding the nested enumerator makes Unity run it to completion before this
            // coroutine continues.
            yield return LoadLocale(localePath);

            // Each fallback reassigns localeDir, so images are later loaded from whichever folder
            // was tried last.
            if (string.IsNullOrEmpty(_localeText))
            {
                localeDir = Path.Combine(localizationPath, SystemLanguage.English.ToString());
                localePath = Path.Combine(localeDir, "locale.csv");

                yield return LoadLocale(localePath);

                if (string.IsNullOrEmpty(_localeText))
                {
                    localeDir = Path.Combine(localizationPath, "Default");
                    localePath = Path.Combine(localeDir, "locale.csv");

                    yield return LoadLocale(localePath);
                }
            }

            // Splits on CRLF, LF or CR line endings.
            var fileLines = Regex.Split(_localeText, "\r?\n|\r");
            var duplicates = "";

            var newLocale = new Dictionary<string, string>();

            foreach (var line in fileLines)
            {
                // Each line has the form key;value, and anything after a second semicolon is
                // dropped, so TITLE;Farm;Fun maps TITLE to Farm. Lines without a semicolon or with
                // an empty key are skipped.
                var fields = line.Split(';');
                if ((fields.Length <= 1) || (fields[0] == ""))
                    continue;

                // The first occurrence of a key wins; repeated keys are collected and reported
                // together in one error log.
                if (newLocale.ContainsKey(fields[0]))
                {
                    duplicates += fields[0];
                    duplicates += "; ";
                    continue;
                }
                
                newLocale.Add(fields[0], fields[1]);
            }

            if (duplicates.Length > 0)
                Debug.LogError("Duplicates found: " + duplicates);

            // The finished dictionary is swapped in at once, so lookups never see a half-filled
            // locale.
            _currentLocale = newLocale;
            // Images are added one at a time over later frames, so GetImage can return null for an
            // image that has not loaded yet.
            _currentLocaleImages = new Dictionary<string, Sprite>();

            foreach (var imageName in _localizedImagesList.Images)
            {
                // A name listed more than once is loaded only once.
                if (_currentLocaleImages.ContainsKey(imageName))
                    continue;
                
                var imagePath = Path.Combine(localeDir, imageName);
                
                Debug.Log(imagePath);
                // The using declaration disposes each request at the end of its loop pass.
                using var localFile = new WWW(imagePath);
                yield return localFile;
                
                // LoadImageIntoTexture resizes this 1x1 placeholder to the downloaded image, which
                // then sets the sprite's rect.
                var localImage = new Texture2D(1, 1, TextureFormat.ARGB32, false);
                localFile.LoadImageIntoTexture(localImage);
                // Vector2.zero places the sprite pivot at its bottom-left corner.
                var sprite = Sprite.Create(localImage, new Rect(0, 0, localImage.width, localImage.height), Vector2.zero);
                if (!_currentLocaleImages.ContainsKey(imageName))
                    _currentLocaleImages.Add(imageName, sprite);
            }
            
            // The host object is no longer needed once every image has been loaded.
            Object.Destroy(_loadGameObject);
            yield return null;
        }

        private IEnumerator LoadLocale(string localePath)
        {
            // Paths without "://" are read from disk at the end of the frame. Everything else goes
            // through UnityWebRequest, which also reads jar: URLs on Android.
            if (!localePath.Contains("://"))
            {
                yield return new WaitForEndOfFrame();
                _localeText = System.IO.File.Exists(localePath) ? System.IO.File.ReadAllText(localePath) : null;
            }
            else
            {
                _localeLoader = UnityWebRequest.Get(localePath);
                yield return _localeLoader.SendWebRequest();
                // Any request error leaves the text null, which makes the caller move on to the
                // next fallback folder.
                _localeText = string.IsNullOrEmpty(_localeLoader.error) ? _localeLoader.downloadHandler.text : null;
                _localeLoader.Dispose();
            }
        }

        /// <summary>
        /// Returns an empty string while loading, for null or empty keys, and for unknown keys.
        /// </summary>
        public string GetString(string key)
        {
            if (_currentLocale == null || string.IsNullOrEmpty(key) || !_currentLocale.ContainsKey(key))
                return "";
            return _currentLocale[key];
        }

        /// <summary>
        /// Returns null while loading or for names that have not been loaded.
        /// </summary>
        public Sprite GetImage(string imageName)
        {
            if (_currentLocale != null && _currentLocaleImages.ContainsKey(imageName))
                return _currentLocaleImages[imageName];

            return null;
        }
    }

    /// <summary>
    /// Serializable so the list of image names can be edited in the inspector as part of another
    /// object.
    /// </summary>
    [Serializable]
    public class LocalizedImagesList
    {
        [SerializeField] private string[] _images;

        public string[] Images => _images;
    }
}
