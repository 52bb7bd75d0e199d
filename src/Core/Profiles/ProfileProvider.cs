/*
 * Finds, loads, creates, deletes and saves player profiles on disk, and applies the active
 * profile's audio, cursor and window settings. The constructor picks a per-platform folder and
 * calls LoadProfileCollection, which reads profiles.collection, lists the *.profile files and
 * loads the active one. The public calls then keep _profileNames, the collection's active name and
 * _activeProfile in step and rewrite the files. All files go through BinaryFormatter with
 * VersionDeserializationBinder, and ActiveProfile falls back to StartProfile's profile whenever
 * none is loaded.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using FarmFrenzy.Common.Audio;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    public class ProfileProvider
    {
        private AudioService _audioService;
        private string _profileCollectionPath;
        private ProfileCollection _profileCollection;
        /// <summary>
        /// Null when nothing is loaded; read it through ActiveProfile, which then substitutes the
        /// start profile.
        /// </summary>
        private Profile _activeProfile;
        private string _profilesPath;
        /// <summary>
        /// Names of the *.profile files found at startup plus any created since, without the
        /// extension.
        /// </summary>
        private List<string> _profileNames;
        private TestProfile _testProfile;
        private StartProfile _startProfile;

        /// <summary>
        /// Set by LoadActiveProfile: true after a failed read and false after a successful one;
        /// CorruptedProfileName keeps the name that failed.
        /// </summary>
        public bool CurrentProfileCorrupted;
        public string CorruptedProfileName;

        public string ActiveProfileName => _profileCollection.ActiveProfileName;

        public ProfileProvider(TestProfile testProfile, StartProfile startProfile, AudioService audioService)
        {
            _testProfile = testProfile;
            _startProfile = startProfile;
            _audioService = audioService;
            _profileNames = new List<string>();

            var gameName = "SE";
            // Mobile saves go under persistentDataPath, the Windows player uses a fixed folder
            // chain under the roaming application-data folder, and every other platform, the
            // editor included, uses fixed folders under persistentDataPath's parent and logs that
            // path.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                case RuntimePlatform.IPhonePlayer:
                    _profilesPath = Application.persistentDataPath + "/saved/";
                    break;
                case RuntimePlatform.WindowsPlayer:
                    _profilesPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
                            Path.Combine("DalvetraEntertainment",
                                Path.Combine("TaldaRex", Path.Combine("Farm Frenzy Refreshed", gameName))));
                    break;
                default:
                    _profilesPath = Path.Combine(Directory.GetParent(Application.persistentDataPath).ToString(),
                        Path.Combine("Farm Frenzy Refreshed", gameName));
                    Debug.Log(_profilesPath);
                    break;
            }
            _profileCollectionPath = Path.Combine(_profilesPath, "profiles.collection");
            // The disk read happens inside the constructor; because ProfilesInstaller binds this
            // class NonLazy, it runs when the container is built.
            LoadProfileCollection();
        }

        /// <summary>
        /// Sets the active name, loads its file or the test profile, then writes the collection
        /// with the new name.
        /// </summary>
        public void SetActiveProfile(string profileName)
        {
            _profileCollection.ActiveProfileName = profileName;
            LoadActiveProfile();
            SaveProfileCollection();
        }

        /// <summary>
        /// Starts from StartProfile's Profile object, renames it, writes it to its .profile file
        /// and reloads it, so _activeProfile ends up as the copy read back from disk. Names are not
        /// checked, so an existing name is listed again and its file is overwritten.
        /// </summary>
        public void CreateProfile(string profileName)
        {
            _activeProfile = _startProfile.Profile;
            _activeProfile.ProfileName = profileName;
            _profileNames.Add(profileName);
            _profileCollection.ActiveProfileName = profileName;
            SaveActiveProfile();
            SaveProfileCollection();
            LoadActiveProfile();
        }

        /// <summary>
        /// Removes the name and, if it was active, switches to the first remaining profile or
        /// clears the active one; only then is the file deleted.
        /// </summary>
        public void DeleteProfile(string profileName)
        {
            _profileNames.Remove(profileName);
            if (_profileCollection.ActiveProfileName == profileName)
            {
                if (_profileNames.Count > 0)
                {
                    SetActiveProfile(_profileNames[0]);
                }
                else
                {
                    _profileCollection.ActiveProfileName = null;
                    _activeProfile = null;
                    SaveProfileCollection();
                }
            }
            File.Delete(Path.Combine(_profilesPath, profileName + ".profile"));
        }
        
        /// <summary>
        /// In the editor, the name Test maps to TestProfile's asset instead of a file. Any
        /// exception while deserializing counts as corruption: the file is deleted, its name is
        /// dropped from _profileNames and _activeProfile is cleared, so ActiveProfile yields the
        /// start profile.
        /// </summary>
        private void LoadActiveProfile()
        {
            if (Application.isEditor && _profileCollection.ActiveProfileName == "Test")
            {
                _activeProfile = _testProfile.Profile;
                SetProfileSettings(true, true, true, true);
                return;
            }
            var path = Path.Combine(_profilesPath, _profileCollection.ActiveProfileName + ".profile");
            FileStream file = File.Open(path, FileMode.Open);
            try
            {
                BinaryFormatter bf = new BinaryFormatter { Binder = new VersionDeserializationBinder() };
                _activeProfile = bf.Deserialize(file) as Profile;
                file.Close();
                SetProfileSettings(true, true, true, true);
                CurrentProfileCorrupted = false;
            }
            catch (Exception)
            {
                CorruptedProfileName = _profileCollection.ActiveProfileName;
                file.Close();
                File.Delete(path);
                _profileNames.Remove(_profileCollection.ActiveProfileName);
                _activeProfile = null;
                CurrentProfileCorrupted = true;
            }
        }

        /// <summary>
        /// Each flag applies one group of settings from ActiveProfile, so when no profile is loaded
        /// the start profile's settings are used.
        /// </summary>
        public void SetProfileSettings(bool updateFullscreen, bool updateCursor, bool updateMusic, bool updateSound)
        {
            if (updateMusic)
            {
                _audioService.SetMusicVolume(ActiveProfile.ProfileApplicationSettings.MusicVolume);
            }

            if (updateSound)
            {
                _audioService.SetSoundsVolume(ActiveProfile.ProfileApplicationSettings.SoundVolume);
            }

            if (updateCursor)
            {
                // A null texture restores the system cursor; the custom texture's hotspot is its
                // top-left corner.
                Cursor.SetCursor(
                    ActiveProfile.ProfileApplicationSettings.SystemCursor ? null : _startProfile.CursorTexture,
                    Vector2.zero, CursorMode.Auto);
            }

            if (updateFullscreen)
            {
                if (ActiveProfile.ProfileApplicationSettings.Windowed)
                {
                    Screen.fullScreen = false;
                    Screen.fullScreenMode = FullScreenMode.Windowed;
                    // The height is the smaller of 768 and the screen height minus 200, and the
                    // width follows the screen's aspect clamped to 4:3..16:9; a 1280x1024 screen
                    // has aspect 1.25, raised to 4:3, which gives a 1024x768 window.
                    const int maxWindowedHeight = 768;
                    var screenHeight = Screen.currentResolution.height - 200;
                    var maxWindowHeight = Mathf.Min(maxWindowedHeight, screenHeight);
                    var aspectRatio = Mathf.Clamp((float)Screen.currentResolution.width / Screen.currentResolution.height, 4f / 3f, 16f / 9f);
                    Screen.SetResolution((int)(maxWindowHeight * aspectRatio),
                        maxWindowHeight, FullScreenMode.Windowed);
                }
                else
                {
                    Screen.fullScreen = true;
                    Screen.fullScreenMode = FullScreenMode.ExclusiveFullScreen;
                    Screen.SetResolution(Screen.currentResolution.width, Screen.currentResolution.height,
                        FullScreenMode.ExclusiveFullScreen);
                }
            }
        }

        /// <summary>
        /// Replaces any existing file; because ActiveProfile falls back, this also writes when
        /// nothing is loaded, under the start profile's name.
        /// </summary>
        public void SaveActiveProfile()
        {

            if (ActiveProfile == null) return;
            var path = Path.Combine(_profilesPath, ActiveProfile.ProfileName + ".profile");
            Stream file = File.Open(path, FileMode.Create);
            BinaryFormatter bf = new BinaryFormatter { Binder = new VersionDeserializationBinder()};
            bf.Serialize(file, ActiveProfile);
            file.Close();
        }
        
        /// <summary>
        /// Errors are swallowed, so callers never learn whether the collection reached disk.
        /// </summary>
        public void SaveProfileCollection()
        {
            try
            {
                Stream file = File.Open(_profileCollectionPath, FileMode.Create);
                BinaryFormatter bf = new BinaryFormatter { Binder = new VersionDeserializationBinder() };
                bf.Serialize(file, _profileCollection);
                file.Close();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// A missing folder is created and stays empty; an unreadable collection file is deleted
        /// and replaced in memory by an empty collection.
        /// </summary>
        private void LoadProfileCollection()
        {
            if (!Directory.Exists(_profilesPath))
            {
                Directory.CreateDirectory(_profilesPath);
            }
            else
            {
                if (File.Exists(_profileCollectionPath))
                {
                    FileStream file = File.Open(_profileCollectionPath, FileMode.Open);
                    try
                    {
                        BinaryFormatter bf = new BinaryFormatter { Binder = new VersionDeserializationBinder() };
                        _profileCollection = bf.Deserialize(file) as ProfileCollection;
                        file.Close();
                    }
                    catch (System.Exception)
                    {
                        file.Close();
                        File.Delete(_profileCollectionPath);
                    }
                }
            }

            if (_profileCollection == null)
            {
                _profileCollection = new ProfileCollection();
            }

            // Names come from file names: Farm1.profile gives Farm1, while a file named just
            // .profile gives an empty name and is skipped.
            var profileNames = Directory.GetFiles(_profilesPath, "*.profile").Select(Path.GetFileNameWithoutExtension).ToList();
            _profileNames.AddRange(profileNames.Where(name => !string.IsNullOrEmpty(name)));
            // A stored active name with no matching file becomes the first listed name, or null,
            // so at startup the editor's Test branch is reached only when a Test.profile file
            // exists.
            if (!_profileNames.Contains(_profileCollection.ActiveProfileName))
            {
                _profileCollection.ActiveProfileName = _profileNames.Count > 0 ? _profileNames[0] : null;
            }
            
            if (!string.IsNullOrEmpty(_profileCollection.ActiveProfileName))
            {
                LoadActiveProfile();
            }
        }

        public List<string> ProfileNames => _profileNames;
        /// <summary>
        /// Null only when StartProfile holds no profile, since the start profile stands in whenever
        /// none is loaded.
        /// </summary>
        public Profile ActiveProfile => _activeProfile ?? _startProfile.Profile;

        /// <summary>
        /// Resolves each type named in profile data against the executing assembly, whatever
        /// assembly name the file recorded, and rejects types outside the allowed set.
        /// </summary>
        private sealed class VersionDeserializationBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // Blank names return null without reaching the allow check.
                if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(typeName))
                {
                    return null;
                }

                var profileAssembly = System.Reflection.Assembly.GetExecutingAssembly();
                assemblyName = profileAssembly.FullName;

                var type = Type.GetType($"{typeName}, {assemblyName}");
                // An unknown or disallowed type stops deserialization with a
                // SerializationException, which the load methods' catch blocks treat as a corrupt
                // file.
                if (type == null || !IsProfileType(type, profileAssembly))
                {
                    throw new SerializationException($"Type '{typeName}' is not allowed in profile data.");
                }

                return type;
            }

            /// <summary>
            /// Arrays are judged by their element, so LevelResult[] passes as an enum; primitives,
            /// enums from any assembly, string and decimal pass; generics need their definition in
            /// this assembly and every argument allowed; anything else must be a non-delegate type
            /// from this assembly.
            /// </summary>
            private static bool IsProfileType(Type type, System.Reflection.Assembly profileAssembly)
            {
                if (type.HasElementType)
                {
                    return IsProfileType(type.GetElementType(), profileAssembly);
                }

                if (type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal))
                {
                    return true;
                }

                if (type.IsGenericType)
                {
                    return type.GetGenericTypeDefinition().Assembly == profileAssembly
                           && type.GetGenericArguments().All(t => IsProfileType(t, profileAssembly));
                }

                return type.Assembly == profileAssembly && !typeof(Delegate).IsAssignableFrom(type);
            }
        }
    }
}
