/*
 * Extras window that previews the main and in-game music and copies soundtrack files from
 * StreamingAssets/Soundtrack into a folder under the user's Documents. OnEnable builds that folder
 * path and writes it into the label, and SaveTrack copies into it. Show and Hide hand over to and
 * from the extras menu through hide callbacks, so only one of the two is visible at a time.
 */
using System;
using System.IO;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Audio;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap
{
	public class Soundtrack : GameWindow
	{
		[Inject]
		private GameMusic _gameMusic;

		[Inject]
		private LocalizationProvider _localizationProvider;

		[SerializeField]
		private GameWindow _extrasMenu;

		[SerializeField]
		private TextMeshProUGUI _text;

		[SerializeField]
		private Button _mainTrack;

		[SerializeField]
		private Button _gameTrack;

		private string _documentsPath;

		private void OnEnable()
		{
			_documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
			// On macOS the Documents folder is built as Personal plus "Documents" instead of using
			// MyDocuments.
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				_documentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Documents");
			}
			string folderName = Application.productName;
			// Strips every character that is neither a letter, digit nor whitespace from the
			// product name. For example "A-B 2!" becomes "AB 2". Walking backwards keeps Remove
			// from shifting characters that have not been checked yet.
			for (int i = folderName.Length - 1; i >= 0; i--)
			{
				if (!char.IsLetterOrDigit(folderName[i]) && !char.IsWhiteSpace(folderName[i]))
				{
					folderName = folderName.Remove(i, 1);
				}
			}
			_documentsPath = Path.Combine(_documentsPath, folderName);
			_text.text = _localizationProvider.GetString("ui_download_label") + " \"" + _documentsPath + "\"";
		}

		public void PlayTrack(bool main)
		{
			// The button of the track now playing is disabled, which leaves only the other track
			// selectable.
			_mainTrack.interactable = !main;
			_gameTrack.interactable = main;
			if (main)
			{
				_gameMusic.PlayMainMusic();
			}
			else
			{
				_gameMusic.PlayGameMusic();
			}
		}

		public void SaveTrack(string trackName)
		{
			if (!Directory.Exists(_documentsPath))
			{
				Directory.CreateDirectory(_documentsPath);
			}
			// Creates the target folder if needed, then copies the file and overwrites any earlier
			// copy of the same name.
			File.Copy(Path.Combine(Application.streamingAssetsPath, "Soundtrack", trackName), Path.Combine(_documentsPath, trackName), overwrite: true);
		}

		public override void Show()
		{
			_extrasMenu.Hide(immediate: false, delegate
			{
				base.Show();
			});
			// The main track button starts disabled, so the main music is treated as the one
			// playing.
			_mainTrack.interactable = false;
			_gameTrack.interactable = true;
		}

		public override void Hide()
		{
			Hide(immediate: false, delegate
			{
				_extrasMenu.Show(false, null);
			});
		}
	}
}
