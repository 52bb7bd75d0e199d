/*
 * Fills a label with a localized greeting around the active profile's name; it runs on Start and
 * again whenever another component calls UpdateName after the profile changes.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Profiles;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.MetaMap
{
	public class PlayerName : MonoBehaviour
	{
		[Inject]
		private LocalizationProvider _localizationProvider;

		[Inject]
		private ProfileProvider _profileProvider;

		[SerializeField]
		private TextMeshProUGUI _label;

		private void Start()
		{
			UpdateName();
		}

		public void UpdateName()
		{
			_label.text = _localizationProvider.GetString("ui_hello") + " " + _profileProvider.ActiveProfileName + _localizationProvider.GetString("ui_hello_end");
		}
	}
}
