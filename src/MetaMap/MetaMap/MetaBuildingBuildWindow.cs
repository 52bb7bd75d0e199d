/*
 * Presents the first-time build offer for a building type and carries out the purchase. Show reads
 * the Grade1 price from config, writes the name, description or income, and price labels, and
 * enables the buy button under rules that differ by building group. Buy spends that same Grade1
 * price and sets the building to Grade1. It then adjusts vegetables, animal counts and
 * achievements, creates a spawn entity, hides the window, refreshes the resources panel and saves
 * the profile. Buy acts on the type stored by Show, so Show must run first.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.UI;
using Unity.Mathematics;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap
{
	public class MetaBuildingBuildWindow : GameWindow
	{
		[Inject] private AchievementsTracker _achievementsTracker;
		[Inject] private LocalizationProvider _localizationProvider;
		[Inject] private MetaConfig _metaConfig;
		[Inject] private ProfileProvider _profileProvider;
		[SerializeField] private MetaMapResourcesPanel _metaMapResourcesPanel;
		[SerializeField] private TextMeshProUGUI _nameLabel;
		[SerializeField] private TextMeshProUGUI _incomeLabel;
		[SerializeField] private TextMeshProUGUI _priceLabel;
		[SerializeField] private Button _buyButton;
		private MetaBuilding _metaBuildingType;

		public Button BuyButton => _buyButton;

		public void Show(MetaBuilding metaBuildingType)
		{
			base.Show();

			_metaBuildingType = metaBuildingType;

			_nameLabel.text = _localizationProvider.GetString("meta_buildings_" + metaBuildingType.ToString().ToLower());

			var profile = _profileProvider.ActiveProfile;

			// Every build is priced at Grade1; the label includes only the nonzero parts, in the
			// order purple stars, coins, stars.
			var price = _metaConfig.GetPrice(metaBuildingType, MetaBuildingGrade.Grade1);
			_priceLabel.text =
				(price.PurpleStars > 0 ? $"<sprite=\"font_purple_star\" index=0> {price.PurpleStars.ToKString()} " : "") +
				(price.Coins > 0 ? $"<sprite=\"font_coin\" index=0> {price.Coins.ToKString()} " : "") +
				(price.Stars > 0 ? $"<sprite=\"font_star\" index=0>{price.Stars}" : "");

			switch (metaBuildingType)
			{
				case MetaBuilding.House:
					// HouseModifiers[1] is a multiplier shown as a percent bonus, so a value of
					// 1.25 displays as 25%.
					_incomeLabel.text =
						$"{_localizationProvider.GetString("ui_house_description")} {math.round((_metaConfig.HouseModifiers[1] - 1) * 100)}%";
					_buyButton.interactable = profile.ProfileWallet.Coins >= price.Coins &&
					                          profile.ProfileWallet.Stars >= price.Stars;
					break;
				case MetaBuilding.Garden:
					_incomeLabel.text =
						$"{_localizationProvider.GetString("ui_garden_description")} <sprite=\"font_garden\" index=0>{_metaConfig.GardenCapacities[1]}";

					// A garden cannot be bought while the house is at Grade0; the price text is
					// replaced by a warning and the button is disabled.
					if (profile.ProfileUpgrades.MetaBuildingLevels.GetValue(MetaBuilding.House) ==
					    MetaBuildingGrade.Grade0)
					{
						_priceLabel.text = _localizationProvider.GetString("ui_garden_warning");
						_buyButton.interactable = false;
					}
					else
					{
						_buyButton.interactable = profile.ProfileWallet.Coins >= price.Coins &&
						                          profile.ProfileWallet.Stars >= price.Stars;
					}

					break;
				case MetaBuilding.DuckHouse:
				case MetaBuilding.PigHouse:
				case MetaBuilding.CowHouse:
				case MetaBuilding.HorseHouse:
					// Animal houses show income from index 1 and add one garden unit to the price,
					// because Buy spends one vegetable on the first animal; the button also
					// requires at least one vegetable.
					_incomeLabel.text =
						"<sprite=\"font_coin\" index=0>" +
						_metaConfig.GetIncomeArray(metaBuildingType)[1].ToKString() +
						_localizationProvider.GetString("ui_label_per_day");

					_priceLabel.text += "<sprite=\"font_garden\" index=0>1";
					_buyButton.interactable =
						profile.ProfileWallet.Coins >= price.Coins &&
						profile.ProfileWallet.Stars >= price.Stars &&
						profile.ProfileWallet.Vegetables > 0;
					break;
				case MetaBuilding.CatHouse:
				case MetaBuilding.DogHouse:
				case MetaBuilding.Dummy:
				case MetaBuilding.Tractor:
				case MetaBuilding.Pavilion:
				case MetaBuilding.SunLounger:
				case MetaBuilding.Swing:
				case MetaBuilding.WaterTube:
					// These types use a description key built from the enum name as written, not
					// lowercased, with an empty string when GetString returns null; only this
					// group also checks purple stars.
					_incomeLabel.text = _localizationProvider.GetString("ui_" + metaBuildingType + "_description") ?? "";
					_buyButton.interactable =
						profile.ProfileWallet.Coins >= price.Coins &&
						profile.ProfileWallet.Stars >= price.Stars &&
						profile.ProfileWallet.PurpleStars >= price.PurpleStars;
					break;
				default:
					// Any type without a case here throws, so a new MetaBuilding value needs a
					// case in this switch.
					throw new ArgumentOutOfRangeException(nameof(metaBuildingType), metaBuildingType, null);
			}
		}

		/// <summary>
		/// Deducts all three currencies of the Grade1 price without checking the wallet; the button
		/// state from Show is the only gate.
		/// </summary>
		public void Buy()
		{
			var price = _metaConfig.GetPrice(_metaBuildingType, MetaBuildingGrade.Grade1);
			var profile = _profileProvider.ActiveProfile;
			profile.ProfileWallet.Stars -= price.Stars;
			profile.ProfileWallet.Coins -= price.Coins;
			profile.ProfileWallet.PurpleStars -= price.PurpleStars;

			profile.ProfileUpgrades.MetaBuildingLevels.SetValue(_metaBuildingType, MetaBuildingGrade.Grade1);

			if (_metaBuildingType == MetaBuilding.Garden)
			{
				// A new garden sets vegetables to GardenCapacities[1], overwriting the previous
				// amount.
				profile.ProfileWallet.Vegetables = _metaConfig.GardenCapacities[1];
			}
			else if (_metaBuildingType != MetaBuilding.House)
			{
				// Every type other than house and garden gets an animal count of 1, the decorative
				// types included; only the four animal houses also complete Bronze and spend one
				// vegetable.
				profile.ProfileUpgrades.AnimalCounts.SetValue(_metaBuildingType, 1);
				if (_metaBuildingType == MetaBuilding.DuckHouse)
				{
					_achievementsTracker.CompleteAchievement(Achievement.DuckHouse, AchievementGrade.Bronze);
					profile.ProfileWallet.Vegetables -= 1;
				}
				else if (_metaBuildingType == MetaBuilding.PigHouse)
				{
					_achievementsTracker.CompleteAchievement(Achievement.PigHouse, AchievementGrade.Bronze);
					profile.ProfileWallet.Vegetables -= 1;
				}
				else if (_metaBuildingType == MetaBuilding.CowHouse)
				{
					_achievementsTracker.CompleteAchievement(Achievement.CowHouse, AchievementGrade.Bronze);
					profile.ProfileWallet.Vegetables -= 1;
				}
				else if (_metaBuildingType == MetaBuilding.HorseHouse)
				{
					_achievementsTracker.CompleteAchievement(Achievement.HorseHouse, AchievementGrade.Bronze);
					profile.ProfileWallet.Vegetables -= 1;
				}
			}

			// Requests the Grade1 building on the map through a new entity that carries
			// MetaBuildingSpawnData.
			var entityManager = Unity.Entities.World.DefaultGameObjectInjectionWorld.EntityManager;
			var entity = entityManager.CreateEntity();
			entityManager.AddComponentData(entity,
				new MetaBuildings.MetaBuildingSpawnData
				{
					Type = _metaBuildingType,
					Grade = MetaBuildingGrade.Grade1
				});

			Hide();
			_metaMapResourcesPanel.UpdateLabels();
			_profileProvider.SaveActiveProfile();
		}
	}
}
