/*
 * Shows the upgrade panel for one animal building and carries out its two purchases. Show stores
 * the building type and calls UpdateInfo. UpdateInfo reads the active profile's grade, animal
 * count and wallet, along with config tables, then fills the labels and decides which buttons are
 * enabled. BuyAnimal and BuyUpgrade spend from the profile wallet, change the profile's upgrade
 * data, refresh the resources panel and save the profile. BuyUpgrade can also complete an
 * achievement, and it creates an entity holding MetaBuildingSpawnData for the new grade before
 * hiding the window. All three methods act on the type stored by Show, so Show must run before
 * either purchase.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap
{
	public class MetaAnimalBuildingUpgradeWindow : GameWindow
	{
		[Inject] private AchievementsTracker _achievementsTracker;
		[Inject] private LocalizationProvider _localizationProvider;
		[Inject] private MetaConfig _metaConfig;
		[Inject] private ProfileProvider _profileProvider;

		[SerializeField] private MetaMapResourcesPanel _metaMapResourcesPanel;
		/// <summary>
		/// Sprites indexed by building type; UpdateInfo copies the entries for the stored type into
		/// the big and small images.
		/// </summary>
		[SerializeField] private EnumedArray<Sprite, MetaBuilding> _animalBigSprites;
		[SerializeField] private EnumedArray<Sprite, MetaBuilding> _animalSmallSprites;
		[SerializeField] private TextMeshProUGUI _nameLabel;
		[SerializeField] private TextMeshProUGUI _gradeLabel;
		[SerializeField] private TextMeshProUGUI _animalCountLabel;
		[SerializeField] private TextMeshProUGUI _houseIncomeLabel;
		[SerializeField] private TextMeshProUGUI _individualIncomeLabel;
		[SerializeField] private TextMeshProUGUI _animalPriceLabel;
		/// <summary>
		/// Holds the current-versus-next comparison, the upgrade price and the upgrade button;
		/// UpdateInfo hides it at Grade5, so no next-grade value is read there.
		/// </summary>
		[SerializeField] private GameObject _upgradeContainer;
		[SerializeField] private Image _animalBigImage;
		[SerializeField] private Image _animalSmallImage;
		[SerializeField] private Button _buyAnimalButton;
		[SerializeField] private TextMeshProUGUI _upgradeOldAnimalsLabel;
		[SerializeField] private TextMeshProUGUI _upgradeOldIncomeLabel;
		[SerializeField] private TextMeshProUGUI _upgradeNewAnimalsLabel;
		[SerializeField] private TextMeshProUGUI _upgradeNewIncomeLabel;
		[SerializeField] private Button _upgradeButton;
		[SerializeField] private TextMeshProUGUI _upgradePriceLabel;

		/// <summary>
		/// Set by Show and read by UpdateInfo, BuyAnimal and BuyUpgrade; it keeps its default value
		/// until Show has run.
		/// </summary>
		private MetaBuilding _metaBuildingType;

		public Button BuyAnimalButton => _buyAnimalButton;

		public void Show(MetaBuilding metaBuildingType)
		{
			base.Show();

			_metaBuildingType = metaBuildingType;
			UpdateInfo();
		}

		private void UpdateInfo()
		{
			// The grade is read from the profile on every call, so a refresh after a purchase
			// shows the new state; its integer value indexes the config arrays below.
			var buildingGrade = _profileProvider.ActiveProfile.ProfileUpgrades.MetaBuildingLevels.GetValue(_metaBuildingType);

			// Grade5 is treated as the top grade, so the grade+1 lookups in the else branch run
			// only below it.
			if (buildingGrade == MetaBuildingGrade.Grade5)
			{
				_upgradeContainer.SetActive(false);
			}
			else
			{
				_upgradeContainer.SetActive(true);
				// The new side uses the next grade and the old side the current one; at Grade2,
				// capacity and income use index 3 for new and index 2 for old.
				_upgradeNewAnimalsLabel.text =
					_metaConfig.GetAnimalCapacity((int) buildingGrade + 1).ToString();
				_upgradeOldAnimalsLabel.text =
					_metaConfig.GetAnimalCapacity((int) buildingGrade).ToString();
				_upgradeNewIncomeLabel.text =
					"<sprite=\"font_coin\" index=0>" +
					_metaConfig.GetIncomeArray(_metaBuildingType)[(int) buildingGrade + 1].ToKString();

				_upgradeOldIncomeLabel.text =
					"<sprite=\"font_coin\" index=0>" +
					_metaConfig.GetIncomeArray(_metaBuildingType)[(int) buildingGrade].ToKString();

				// The price is for reaching the next grade, so a building at Grade2 shows the
				// Grade3 price; only the nonzero coin and star parts are written.
				var price = _metaConfig.GetPrice(_metaBuildingType, (MetaBuildingGrade) ((int) buildingGrade + 1));
				_upgradePriceLabel.text =
					(price.Coins > 0 ? $"<sprite=\"font_coin\" index=0>{price.Coins.ToKString()} " : "") +
					" " +
					(price.Stars > 0 ? $"<sprite=\"font_star\" index=0>{price.Stars}" : "");

				// Enabled only when both coins and stars cover the next-grade price.
				_upgradeButton.interactable =
					_profileProvider.ActiveProfile.ProfileWallet.Coins >= price.Coins &&
					_profileProvider.ActiveProfile.ProfileWallet.Stars >= price.Stars;
			}

			// Shows the grade's integer value, for example 3 for Grade3.
			_gradeLabel.text = ((int) buildingGrade).ToString();
			_animalBigImage.sprite = _animalBigSprites.GetValue(_metaBuildingType);
			_animalSmallImage.sprite = _animalSmallSprites.GetValue(_metaBuildingType);

			// Buying an animal needs at least one vegetable, enough coins for the current grade's
			// animal price, and a count below the current grade's capacity; with 4 animals and a
			// capacity of 4 the button is disabled.
			_buyAnimalButton.interactable =
				_profileProvider.ActiveProfile.ProfileWallet.Vegetables > 0 &&
				_profileProvider.ActiveProfile.ProfileWallet.Coins >=
				_metaConfig.GetAnimalPriceArray(_metaBuildingType)[(int) buildingGrade] &&
				_profileProvider.ActiveProfile.ProfileUpgrades.AnimalCounts.GetValue(_metaBuildingType)
				< _metaConfig.GetAnimalCapacity((int) buildingGrade);

			_animalCountLabel.text =
				$"{_profileProvider.ActiveProfile.ProfileUpgrades.AnimalCounts.GetValue(_metaBuildingType)}/{_metaConfig.GetAnimalCapacity((int) buildingGrade)}";

			// The text lists the coin cost and one garden unit, which are the amounts BuyAnimal
			// deducts.
			_animalPriceLabel.text =
				"<sprite=\"font_coin\" index=0>" +
				_metaConfig.GetAnimalPriceArray(_metaBuildingType)[(int) buildingGrade].ToKString() +
				" <sprite=\"font_garden\" index=0>1";

			// House income and per-animal income both come from config combined with the active
			// profile, each followed by the localized per-day suffix.
			_houseIncomeLabel.text =
				"<sprite=\"font_coin\" index=0>" +
				_metaConfig.GetHouseIncome(_profileProvider.ActiveProfile, _metaBuildingType).ToKString() +
				_localizationProvider.GetString("ui_label_per_day");

			_individualIncomeLabel.text =
				"<sprite=\"font_coin\" index=0>" +
				_metaConfig.GetAnimalIncome(_profileProvider.ActiveProfile, _metaBuildingType).ToKString() +
				_localizationProvider.GetString("ui_label_per_day");

			// The localization key is built from the lowercased enum name, so DuckHouse gives
			// meta_buildings_duckhouse.
			_nameLabel.text = _localizationProvider.GetString("meta_buildings_" + _metaBuildingType.ToString().ToLower());
		}

		/// <summary>
		/// Deducts one vegetable and the current grade's animal price and adds one to the animal
		/// count. The wallet is not checked here; the only gate is the buy-button conditions set by
		/// UpdateInfo.
		/// </summary>
		public void BuyAnimal()
		{
			var profile = _profileProvider.ActiveProfile;
			var buildingGrade = profile.ProfileUpgrades.MetaBuildingLevels.GetValue(_metaBuildingType);

			profile.ProfileWallet.Vegetables -= 1;
			profile.ProfileWallet.Coins -=
				_metaConfig.GetAnimalPriceArray(_metaBuildingType)[(int) buildingGrade];
			profile.ProfileUpgrades.AnimalCounts.SetValue(_metaBuildingType,
				profile.ProfileUpgrades.AnimalCounts.GetValue(_metaBuildingType) + 1);
			// UpdateInfo runs after the count changes so the count label and the button state
			// include the new animal; the profile is saved last.
			UpdateInfo();
			_metaMapResourcesPanel.UpdateLabels();
			_profileProvider.SaveActiveProfile();
		}

		public void BuyUpgrade()
		{
			var profile = _profileProvider.ActiveProfile;
			var buildingGrade = profile.ProfileUpgrades.MetaBuildingLevels.GetValue(_metaBuildingType);
			// buildingGrade is the grade before the upgrade, and both the price and the stored new
			// grade use grade+1. The wallet is not checked here; the button state set by
			// UpdateInfo is the gate.
			var price = _metaConfig.GetPrice(_metaBuildingType, (MetaBuildingGrade) ((int) buildingGrade + 1));
			profile.ProfileWallet.Stars -= price.Stars;
			profile.ProfileWallet.Coins -= price.Coins;

			profile.ProfileUpgrades.MetaBuildingLevels.SetValue(_metaBuildingType,
				(MetaBuildingGrade) ((int) buildingGrade + 1));

			// Upgrading a garden sets vegetables to the new grade's capacity, replacing the
			// current amount rather than adding to it; a garden never reaches the achievement
			// checks below.
			if (_metaBuildingType == MetaBuilding.Garden)
			{
				profile.ProfileWallet.Vegetables = _metaConfig.GardenCapacities[(int) buildingGrade + 1];
			}
			else if (_metaBuildingType == MetaBuilding.DuckHouse &&
			         buildingGrade == MetaBuildingGrade.Grade2)
			{
				// These checks use the grade before the upgrade. Upgrading a duck, pig, cow or
				// horse house from Grade2 to Grade3 completes Silver, and from Grade4 to Grade5
				// completes Gold.
				_achievementsTracker.CompleteAchievement(Achievement.DuckHouse, AchievementGrade.Silver);
			}
			else if (_metaBuildingType == MetaBuilding.PigHouse &&
			         buildingGrade == MetaBuildingGrade.Grade2)
			{
				_achievementsTracker.CompleteAchievement(Achievement.PigHouse, AchievementGrade.Silver);
			}
			else if (_metaBuildingType == MetaBuilding.CowHouse &&
			         buildingGrade == MetaBuildingGrade.Grade2)
			{
				_achievementsTracker.CompleteAchievement(Achievement.CowHouse, AchievementGrade.Silver);
			}
			else if (_metaBuildingType == MetaBuilding.HorseHouse &&
			         buildingGrade == MetaBuildingGrade.Grade2)
			{
				_achievementsTracker.CompleteAchievement(Achievement.HorseHouse, AchievementGrade.Silver);
			}
			else if (_metaBuildingType == MetaBuilding.DuckHouse &&
			         buildingGrade == MetaBuildingGrade.Grade4)
			{
				_achievementsTracker.CompleteAchievement(Achievement.DuckHouse, AchievementGrade.Gold);
			}
			else if (_metaBuildingType == MetaBuilding.PigHouse &&
			         buildingGrade == MetaBuildingGrade.Grade4)
			{
				_achievementsTracker.CompleteAchievement(Achievement.PigHouse, AchievementGrade.Gold);
			}
			else if (_metaBuildingType == MetaBuilding.CowHouse &&
			         buildingGrade == MetaBuildingGrade.Grade4)
			{
				_achievementsTracker.CompleteAchievement(Achievement.CowHouse, AchievementGrade.Gold);
			}
			else if (_metaBuildingType == MetaBuilding.HorseHouse &&
			         buildingGrade == MetaBuildingGrade.Grade4)
			{
				_achievementsTracker.CompleteAchievement(Achievement.HorseHouse, AchievementGrade.Gold);
			}

			// The new grade reaches the map through a freshly created entity in the default world
			// that carries MetaBuildingSpawnData with the type and the new grade.
			var entityManager = Unity.Entities.World.DefaultGameObjectInjectionWorld.EntityManager;
			var entity = entityManager.CreateEntity();
			entityManager.AddComponentData(entity,
				new MetaBuildings.MetaBuildingSpawnData
				{
					Type = _metaBuildingType,
					Grade = (MetaBuildingGrade) ((int) buildingGrade + 1)
				});

			// Unlike BuyAnimal, the window hides itself instead of refreshing; the resources panel
			// is then updated and the profile saved.
			Hide();
			_metaMapResourcesPanel.UpdateLabels();
			_profileProvider.SaveActiveProfile();
		}
	}
}
