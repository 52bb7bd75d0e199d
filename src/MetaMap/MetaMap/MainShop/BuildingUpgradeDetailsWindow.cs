/*
 * Shows details for upgrading one building to one grade. It fills the price, name, grade number
 * and icon, plus either a description or a row of produced-goods icons. The buy button is enabled
 * only if the active profile has enough diamonds. Buying deducts the price, records the grade in
 * the profile, saves, refreshes the resources panel and closes. Closing always reopens the
 * building upgrades list.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Object = UnityEngine.Object;

namespace FarmFrenzy.MetaMap.MetaMap.MainShop
{
    public class BuildingUpgradeDetailsWindow : GameWindow
    {
        [Inject]
        private LocalizationProvider _localizationProvider;

        [Inject]
        private ProfileProvider _profileProvider;

        [Inject]
        private BuildingUpgradesPriceConfig _buildingUpgradesPriceConfig;

        [SerializeField]
        private BuildingsUpgradeWindow _upgradeWindow;

        [SerializeField]
        private Button _buyButton;

        [SerializeField]
        private Image _icon;

        [SerializeField]
        private TextMeshProUGUI _nameLabel;

        [SerializeField]
        private TextMeshProUGUI _gradeLabel;

        [SerializeField]
        private TextMeshProUGUI _priceLabel;

        [SerializeField]
        private GameObject _producingContainer;

        [SerializeField]
        private GameObject _mainContainer;

        [SerializeField]
        private Image[] _producingIcons;

        [SerializeField]
        private TextMeshProUGUI _mainDescription;

        /// <summary>
        /// Building sprites are indexed first by building, then by grade.
        /// </summary>
        [SerializeField]
        private GameOn.EnumedArray.EnumedArray<GameOn.EnumedArray.EnumedArray<Sprite, LevelBuildingGrade>,
            LevelBuilding> _buildingsSprites;

        [SerializeField]
        private GameOn.EnumedArray.EnumedArray<Sprite, LevelBuilding> _goodsSprites;

        /// <summary>
        /// These are the grey versions of the goods icons, used for producing slots the shown grade
        /// has not unlocked.
        /// </summary>
        [SerializeField]
        private GameOn.EnumedArray.EnumedArray<Sprite, LevelBuilding> _disabledGoodsSprites;

        public Button BuyButton => _buyButton;
        
        /// <summary>
        /// The shown building and grade are remembered, because Buy charges and records exactly
        /// this pair.
        /// </summary>
        private LevelBuilding _levelBuilding;
        private LevelBuildingGrade _levelBuildingGrade;
        private MetaMapResourcesPanel _metaMapResourcesPanel;
        
        /// <summary>
        /// The grade passed in is the one being bought. BuildingsUpgradeWindow passes the profile's
        /// current grade plus one.
        /// </summary>
        public void Show(LevelBuilding levelBuilding, LevelBuildingGrade levelBuildingGrade)
        {
            Show();
            _levelBuilding = levelBuilding;
            _levelBuildingGrade = levelBuildingGrade;
            
            int price = _buildingUpgradesPriceConfig.GetPrice(_levelBuilding, levelBuildingGrade);
            // The affordability check happens only here, through the button state. Buy itself does
            // not recheck the balance.
            _buyButton.interactable = price <= _profileProvider.ActiveProfile.ProfileWallet.Diamonds;
            _priceLabel.text = $"<sprite=\"font_diamond\" index=0>{price.ToKString()}";
            
            // The localization key comes from the lowercased enum name; for example, WaterPump
            // gives "level_buildings_waterpump".
            _nameLabel.text = _localizationProvider.GetString($"level_buildings_{_levelBuilding.ToString().ToLower()}");
            // The grade is shown one-based, so an enum value of 0 displays as 1.
            _gradeLabel.text = $"{_localizationProvider.GetString("ui_building_grade")} {(int)levelBuildingGrade + 1}";
            _icon.sprite = _buildingsSprites.GetValue(levelBuilding).GetValue(levelBuildingGrade);

            // These five buildings show a text description instead of produced-goods icons.
            if (levelBuilding == LevelBuilding.Car ||
                levelBuilding == LevelBuilding.Plane ||
                levelBuilding == LevelBuilding.Warehouse ||
                levelBuilding == LevelBuilding.WaterPump ||
                levelBuilding == LevelBuilding.BearCage)
            {
                _mainContainer.SetActive(true);
                _producingContainer.SetActive(false);

                // The water pump at Grade5 has its own description key; every other case uses the
                // generic per-building key.
                if (_levelBuilding == LevelBuilding.WaterPump &&
                    levelBuildingGrade == LevelBuildingGrade.Grade5)
                {
                    _mainDescription.text = _localizationProvider.GetString("level_buildings_description_waterpump_lvl_5");
                }
                else
                {
                    _mainDescription.text =
                        _localizationProvider.GetString($"level_buildings_description_{_levelBuilding.ToString().ToLower()}");
                }
                
                return;
            }

            _mainContainer.SetActive(false);
            _producingContainer.SetActive(true);

            // Icons up to and including the grade index are shown as unlocked. For example, with a
            // grade value of 2, icons 0 to 2 use the normal sprite and the rest use the disabled
            // one.
            for (int i = 0; i < _producingIcons.Length; i++)
            {
                _producingIcons[i].sprite = i <= (int) levelBuildingGrade
                    ? _goodsSprites.GetValue(levelBuilding)
                    : _disabledGoodsSprites.GetValue(levelBuilding);
            }
        }

        public void Buy()
        {
            // The resources panel is found lazily on the first purchase and then reused.
            if (_metaMapResourcesPanel == null)
            {
                _metaMapResourcesPanel = Object.FindObjectOfType<MetaMapResourcesPanel>();
            }
            
            // The price is fetched again from the config for the stored building and grade,
            // matching the amount shown in Show.
            _profileProvider.ActiveProfile.ProfileWallet.Diamonds -= _buildingUpgradesPriceConfig.GetPrice(_levelBuilding, _levelBuildingGrade);
            // The stored grade becomes the building's upgrade level, which the slots read to
            // compute their next price and stars.
            _profileProvider.ActiveProfile.ProfileUpgrades.BuildingUpgrades.SetValue(_levelBuilding, _levelBuildingGrade);
            _profileProvider.SaveActiveProfile();

            _metaMapResourcesPanel.UpdateLabels();
            
            Hide();
        }

        public override void Hide()
        {
            // Hiding always returns to the upgrade list by showing it in the completion callback.
            Hide(false, () =>
            {
                _upgradeWindow.Show();
            });
        }
    }}
