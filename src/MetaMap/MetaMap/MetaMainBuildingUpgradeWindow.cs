/*
 * Shows and carries out upgrades for the house, the garden and other buildings described by a text
 * key. Show stores the type and calls UpdateInfo. UpdateInfo fills the current-grade label and
 * effect, decides whether an upgrade is offered, and when one is offered shows the next grade's
 * price and effect. BuyUpgrade spends that price, raises the grade, refills garden vegetables and
 * creates a spawn entity with the new grade. It then hides the window, refreshes the resources
 * panel and saves the profile.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Unity.Mathematics;

namespace FarmFrenzy.MetaMap.MetaMap
{
	public class MetaMainBuildingUpgradeWindow : GameWindow
	{
		[Inject] private LocalizationProvider _localizationProvider;
		[Inject] private MetaConfig _metaConfig;
		[Inject] private ProfileProvider _profileProvider;
		[SerializeField] private MetaMapResourcesPanel _metaMapResourcesPanel;

		[SerializeField] private TextMeshProUGUI _nameLabel;
		[SerializeField] private TextMeshProUGUI _gradeLabel;
		[SerializeField] private TextMeshProUGUI _houseIncomeLabel;
		[SerializeField] private TextMeshProUGUI _upgradeIncomeLabel;
		[SerializeField] private Button _upgradeButton;
		[SerializeField] private TextMeshProUGUI _upgradePriceLabel;
		[SerializeField] private GameObject _upgradeContainer;
		private MetaBuilding _metaBuildingType;

		public void Show(MetaBuilding metaBuildingType)
		{
			base.Show();

			_metaBuildingType = metaBuildingType;
			UpdateInfo();
		}

		private void UpdateInfo()
		{
			var profile = _profileProvider.ActiveProfile;
			var buildingGrade = profile.ProfileUpgrades.MetaBuildingLevels.GetValue(_metaBuildingType);
			_gradeLabel.text = ((int) buildingGrade).ToString();
			// Because && binds tighter than ||, the house and garden stop offering upgrades at
			// Grade5, while every other type stops at Grade1.
			if ((_metaBuildingType == MetaBuilding.Garden || _metaBuildingType == MetaBuilding.House) &&
			    buildingGrade == MetaBuildingGrade.Grade5 ||
			    _metaBuildingType != MetaBuilding.Garden && _metaBuildingType != MetaBuilding.House &&
			    buildingGrade == MetaBuildingGrade.Grade1)
			{
				_upgradeContainer.SetActive(false);
			}
			else
			{
				_upgradeContainer.SetActive(true);
				// The price and effect shown are for grade+1, so a house at Grade2 shows the
				// Grade3 price and HouseModifiers[3] as a percent, where 1.5 displays as 50%.
				var price = _metaConfig.GetPrice(_metaBuildingType, (MetaBuildingGrade) ((int) buildingGrade + 1));
				_upgradePriceLabel.text =
					(price.Coins > 0 ? $"<sprite=\"font_coin\" index=0>{price.Coins.ToKString()} " : "") +
					" " +
					(price.Stars > 0 ? $"<sprite=\"font_star\" index=0>{price.Stars}" : "");

				_upgradeButton.interactable =
					_profileProvider.ActiveProfile.ProfileWallet.Coins >= price.Coins &&
					_profileProvider.ActiveProfile.ProfileWallet.Stars >= price.Stars;

				if (_metaBuildingType == MetaBuilding.Garden)
				{
					_upgradeIncomeLabel.text =
						$"<sprite=\"font_garden\" index=0>{ _metaConfig.GardenCapacities[(int) buildingGrade + 1]}";
				}
				else
				{
					_upgradeIncomeLabel.text =
						$"{_localizationProvider.GetString("ui_house_description")} " +
						$"{math.round((_metaConfig.HouseModifiers[(int) buildingGrade + 1] - 1) * 100)}%";
				}
			}

			if(_metaBuildingType == MetaBuilding.Garden)
			{
				// Garden effect is the capacity at the current grade index; the house shows its
				// current modifier as a percent.
				_houseIncomeLabel.text = $"<sprite=\"font_garden\" index=0>{ _metaConfig.GardenCapacities[(int) buildingGrade]}";
			}
			else if (_metaBuildingType == MetaBuilding.House)
			{
				_houseIncomeLabel.text =
					$"{_localizationProvider.GetString("ui_house_description")}" +
					$" {math.round((_metaConfig.HouseModifiers[(int) buildingGrade] - 1) * 100)}%";
			}
			else
			{
				// Other types show a description keyed by the unlowercased enum name, or an empty
				// string when GetString returns null.
				_houseIncomeLabel.text = _localizationProvider.GetString("ui_" + _metaBuildingType + "_description") ?? "";
			}

			_nameLabel.text = _localizationProvider.GetString("meta_buildings_" + _metaBuildingType.ToString().ToLower());
		}

		public void BuyUpgrade()
		{
			var profile = _profileProvider.ActiveProfile;
			var buildingGrade = profile.ProfileUpgrades.MetaBuildingLevels.GetValue(_metaBuildingType);
			// The wallet is not checked here; the button state set by UpdateInfo is the gate. The
			// new grade is grade+1, and the price comes from that grade.
			var price = _metaConfig.GetPrice(_metaBuildingType, (MetaBuildingGrade) ((int) buildingGrade + 1));
			profile.ProfileWallet.Stars -= price.Stars;
			profile.ProfileWallet.Coins -= price.Coins;

			profile.ProfileUpgrades.MetaBuildingLevels.SetValue(_metaBuildingType,
				(MetaBuildingGrade) ((int) buildingGrade + 1));

			if (_metaBuildingType == MetaBuilding.Garden)
			{
				// A garden upgrade replaces the vegetable amount with the new grade's capacity.
				profile.ProfileWallet.Vegetables = _metaConfig.GardenCapacities[(int) buildingGrade + 1];
			}

			var entityManager = Unity.Entities.World.DefaultGameObjectInjectionWorld.EntityManager;
			var entity = entityManager.CreateEntity();
			entityManager.AddComponentData(entity,
				new MetaBuildings.MetaBuildingSpawnData
				{
					Type = _metaBuildingType,
					Grade = (MetaBuildingGrade) ((int) buildingGrade + 1)
				});

			Hide();
			_metaMapResourcesPanel.UpdateLabels();
			_profileProvider.SaveActiveProfile();
		}
	}
}
