/*
 * Extras window that previews wallpapers and copies them into a folder under the user's Documents.
 * OnEnable builds that folder path the same way as the soundtrack window. It then lists the PNG
 * files in StreamingAssets/Wallpapers and starts a coroutine that loads them into the image slots.
 * SaveWallpaper copies the file behind a given slot index. Show and Hide swap this window with the
 * extras menu through hide callbacks.
 */
using System;
using System.Collections;
using System.IO;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap
{
	public class Wallpapers : GameWindow
	{
		[Inject]
		private LocalizationProvider _localizationProvider;

		[SerializeField]
		private GameWindow _extrasMenu;

		[SerializeField]
		private Image[] _images;

		[SerializeField]
		private TextMeshProUGUI _text;

		private string[] _wallpaperPaths;

		private string _documentsPath;

		private void OnEnable()
		{
			_documentsPath = Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments, Environment.SpecialFolderOption.DoNotVerify);
			if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
			{
				_documentsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "Documents");
			}
			string folderName = Application.productName;
			// Removes any character that is neither a letter, digit nor whitespace, walking
			// backwards so that the removals do not shift unchecked characters.
			for (int i = folderName.Length - 1; i >= 0; i--)
			{
				if (!char.IsLetterOrDigit(folderName[i]) && !char.IsWhiteSpace(folderName[i]))
				{
					folderName = folderName.Remove(i, 1);
				}
			}
			_documentsPath = Path.Combine(_documentsPath, folderName);
			string wallpapersFolder = Path.Combine(Application.streamingAssetsPath, "Wallpapers");
			// Matches file names ending in "png" in any letter case. Slot indexes follow the order
			// in which Directory.GetFiles returns the files.
			_wallpaperPaths = Directory.GetFiles(wallpapersFolder, "*.*").Where((string file) => file.ToLower().EndsWith("png")).ToArray();
			StartCoroutine(LoadImages());
			_text.text = _localizationProvider.GetString("ui_download_label") + " \"" + _documentsPath + "\"";
		}

		public override void Show()
		{
			_extrasMenu.Hide(immediate: false, delegate
			{
				base.Show();
			});
		}

		public override void Hide()
		{
			Hide(immediate: false, delegate
			{
				_extrasMenu.Show(false, null);
			});
		}

		/// <summary>
		/// Loads one file per image slot, in order. Slot i takes the i-th listed path, and each
		/// step yields until the file read finishes.
		/// </summary>
		private IEnumerator LoadImages()
		{
			for (int i = 0; i < _images.Length; i++)
			{
				string path = _wallpaperPaths[i];
				using WWW localFile = new WWW("file://" + path);
				yield return localFile;
				// The 1x1 texture is a placeholder; LoadImageIntoTexture resizes it to the image's
				// real size. The sprite then covers the whole texture and uses a bottom-left
				// pivot.
				Texture2D texture = new Texture2D(1, 1, TextureFormat.ARGB32, mipChain: false);
				localFile.LoadImageIntoTexture(texture);
				Sprite sprite = Sprite.Create(texture, new Rect(0f, 0f, texture.width, texture.height), Vector2.zero);
				_images[i].sprite = sprite;
			}
		}

		/// <summary>
		/// The index matches the image slot order, so slot 2 saves the third listed file under its
		/// own file name, overwriting any earlier copy.
		/// </summary>
		public void SaveWallpaper(int index)
		{
			if (!Directory.Exists(_documentsPath))
			{
				Directory.CreateDirectory(_documentsPath);
			}
			File.Copy(_wallpaperPaths[index], Path.Combine(_documentsPath, Path.GetFileName(_wallpaperPaths[index])), overwrite: true);
		}
	}
}
