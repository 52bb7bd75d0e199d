/*
 * Displays the active profile's five wallet amounts in text labels, refreshing them when the panel
 * is enabled and whenever UpdateLabels is called after a purchase.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Profiles;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap
{
	public class MetaMapResourcesPanel : MonoBehaviour
	{
		[Inject] private ProfileProvider _profileProvider;
		[SerializeField] private TextMeshProUGUI _starsLabel;
		[SerializeField] private TextMeshProUGUI _coinsLabel;
		[SerializeField] private TextMeshProUGUI _vegetablesLabel;
		[SerializeField] private TextMeshProUGUI _purpleLabel;
		[SerializeField] private TextMeshProUGUI _diamondsLabel;

		private void OnEnable()
		{
			UpdateLabels();
		}

		public void UpdateLabels()
		{
			// Returns without touching the labels when no provider has been injected or no profile
			// is active, so an early OnEnable leaves the existing text.
			if (_profileProvider == null || _profileProvider.ActiveProfile == null) return;
			var profileWallet = _profileProvider.ActiveProfile.ProfileWallet;
			_starsLabel.text = profileWallet.Stars.ToKString();
			_coinsLabel.text = profileWallet.Coins.ToKString();
			_vegetablesLabel.text = profileWallet.Vegetables.ToKString();
			_purpleLabel.text = profileWallet.PurpleStars.ToKString();
			_diamondsLabel.text = profileWallet.Diamonds.ToKString();
		}
	}
}
