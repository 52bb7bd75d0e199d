/*
 * Name entry window for creating a profile, built on ConfirmationWindow. UpdateButtons runs on
 * show and on every input change. It enables OK only for a new, non-blank name, and enables Cancel
 * only when a valid profile already exists to fall back to. Ok creates the profile and then either
 * refreshes the greeting or reloads the meta scene.
 */
using System;
using System.Linq;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Scenes;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap
{
	public class PlayerNameWindow : ConfirmationWindow
	{
		[Inject]
		private ProfileProvider _profileProvider;

		[Inject]
		private Preloader _preloader;

		[SerializeField]
		private TMP_InputField _inputField;

		[SerializeField]
		private Button _cancelButton;

		[SerializeField]
		private Button _okButton;

		[SerializeField]
		private PlayerName _playerName;

		public override void Show()
		{
			base.Show();
			UpdateButtons();
			_inputField.text = "";
		}

		/// <summary>
		/// Sets the question text here, turning literal backslash-n sequences into real line
		/// breaks, and passes null as the question to the base.
		/// </summary>
		public override void ShowConfirmation(string question, Action confirmationCallback, Action rejectCallback)
		{
			if (!string.IsNullOrEmpty(question) && QuestionLabel != null)
			{
				QuestionLabel.text = question;
				QuestionLabel.text = QuestionLabel.text.Replace("\\n", "\n");
			}
			base.ShowConfirmation(null, confirmationCallback, rejectCallback);
		}

		public void OnInputChange()
		{
			UpdateButtons();
		}

		private void UpdateButtons()
		{
			_cancelButton.interactable = !string.IsNullOrEmpty(_profileProvider.ActiveProfileName) && !_profileProvider.CurrentProfileCorrupted;
			// The name comparison uses the current culture and ignores case, so "anna" counts as a
			// duplicate of "Anna".
			_okButton.interactable = !string.IsNullOrWhiteSpace(_inputField.text) && _profileProvider.ProfileNames.All((string n) => !string.Equals(n, _inputField.text, StringComparison.CurrentCultureIgnoreCase));
		}

		public override void Ok()
		{
			// With no active profile this is the first profile: the greeting is refreshed and the
			// base Ok runs. Otherwise the meta scene reloads under the new profile.
			if (string.IsNullOrEmpty(_profileProvider.ActiveProfileName))
			{
				_profileProvider.CreateProfile(_inputField.text);
				_playerName.UpdateName();
				base.Ok();
			}
			else
			{
				_profileProvider.CreateProfile(_inputField.text);
				_preloader.LoadMetaScene();
			}
		}
	}
}
