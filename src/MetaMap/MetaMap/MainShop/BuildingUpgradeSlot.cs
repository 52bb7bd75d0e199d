/*
 * Shows one building's row in the upgrade list. It displays the name, an icon for the current
 * grade, stars, and the diamond price of the next grade. A recommended marker appears when the
 * selected level asks for a higher grade than the profile has. The row's buy press goes to a
 * callback that the list window assigns.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Core.Level.Buildings;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.MainShop
{
    public class BuildingUpgradeSlot : MonoBehaviour
    {
        [Inject]
        private LocalizationProvider _localizationProvider;

        [Inject]
        private ProfileProvider _profileProvider;

        [Inject]
        private BuildingUpgradesPriceConfig _buildingUpgradesPriceConfig;

        [Inject]
        private LevelsList _levelsList;

        /// <summary>
        /// This is set per slot in the scene and decides which building the row controls.
        /// </summary>
        [SerializeField]
        private LevelBuilding _levelBuilding;

        [SerializeField]
        private Button _button;
        
        [SerializeField]
        private TextMeshProUGUI _nameLabel;

        [SerializeField]
        private Image _iconImage;

        /// <summary>
        /// The sprites are indexed by the grade's integer value, so there must be one entry per
        /// grade value.
        /// </summary>
        [SerializeField]
        private Sprite[] _iconSprites;

        [SerializeField]
        private TextMeshProUGUI _priceLabel;

        [SerializeField]
        private GameObject[] _stars;

        [SerializeField]
        private GameObject _recomended;

        public LevelBuilding LevelBuilding => _levelBuilding;

        public Button Button => _button;

        /// <summary>
        /// The list window assigns this in OnEnable. Buy invokes it without a null check.
        /// </summary>
        public Action<LevelBuilding> BuyAction;
        
        public void UpdateSlot()
        {
            var activeProfile = _profileProvider.ActiveProfile;
            var levelRecommendations =
                _levelsList.GetLevel(_profileProvider.ActiveProfile.ProfileLevels.SelectedLevel).Recommendations;
            
            // The marker is reset first, so it shows only if a recommendation still applies after
            // this refresh.
            _recomended.gameObject.SetActive(false);
            
            if (levelRecommendations != null && levelRecommendations.Length > 0)
            {
                foreach (var recommendation in levelRecommendations)
                {
                    // A recommendation counts only for this slot's building and only while the
                    // profile's grade is below the recommended grade.
                    if (recommendation.LevelBuilding == _levelBuilding &&
                        activeProfile.ProfileUpgrades.BuildingUpgrades.GetValue(recommendation.LevelBuilding) <
                        recommendation.LevelBuildingGrade)
                    {
                        _recomended.gameObject.SetActive(true);
                    }
                }
            }
            
            _nameLabel.text = _localizationProvider.GetString($"level_buildings_{_levelBuilding.ToString().ToLower()}");

            var buildingGrade = activeProfile.ProfileUpgrades.BuildingUpgrades.GetValue(_levelBuilding);

            _iconImage.sprite = _iconSprites[(int)buildingGrade];

            // Grade5 is treated as the top grade: there is no next price, the button is disabled
            // and every star is lit.
            if (buildingGrade == LevelBuildingGrade.Grade5)
            {
                _button.interactable = false;
                _priceLabel.text = "-";

                for (int i = 0; i < _stars.Length; i++)
                {
                    _stars[i].SetActive(true);
                }

                return;  
            }

            // The price is for the next grade, which is the same grade the details window charges
            // for.
            var buildingPrice =
                _buildingUpgradesPriceConfig.GetPrice(_levelBuilding, (LevelBuildingGrade) ((int) buildingGrade + 1));

            if (buildingPrice <= activeProfile.ProfileWallet.Diamonds)
            {
                _button.interactable = true;
            }
            else
            {
                _button.interactable = false;
            }

            for (int i = 0; i < _stars.Length; i++)
            {
                // Stars light up to the grade's integer value; for example, a value of 2 lights
                // stars 0 and 1.
                _stars[i].SetActive(i + 1 <= (int) buildingGrade);
            }

            _priceLabel.text = $"<sprite=\"font_diamond\" index=0>{buildingPrice.ToKString()}";
        }

        public void Buy()
        {
            BuyAction.Invoke(_levelBuilding);
            // The profile is saved right after handing the building to the callback, before any
            // purchase is confirmed in the details window.
            _profileProvider.SaveActiveProfile();
        }
    }
}
