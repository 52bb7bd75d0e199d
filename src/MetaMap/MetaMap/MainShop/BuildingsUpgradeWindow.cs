/*
 * Lists every BuildingUpgradeSlot under this window and refreshes each one, along with the
 * diamonds label, whenever the window is enabled. It routes a slot's buy press to the details
 * window. That window is opened with the building's next grade once this list has hidden.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.UI;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Core.Level.Buildings;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.MainShop
{
    public class BuildingsUpgradeWindow : GameWindow
    {
        [Inject]
        private BuildingUpgradesPriceConfig _buildingUpgradesPriceConfig;

        [Inject]
        private ProfileProvider _profileProvider;
        
        [SerializeField]
        private BuildingUpgradeDetailsWindow _details;

        [SerializeField]
        private TextMeshProUGUI _diamondsLabel;

        private BuildingUpgradeSlot[] _slots;

        public BuildingUpgradeSlot[] Slots => _slots;
        
        private void OnEnable()
        {
            // Slots are collected again on each enable, so the array reflects the children present
            // at that time.
            _slots = GetComponentsInChildren<BuildingUpgradeSlot>();
            
            foreach (var slot in _slots)
            {
                // Each slot's callback is wired here, and Buy on a slot depends on this having
                // run.
                slot.BuyAction = Buy;
            }

            UpdateSlots();
        }

        public void Buy(LevelBuilding levelBuilding)
        {
            Hide(false, () =>
            {
                // The grade is read at the moment the window finishes hiding, and current plus one
                // gives the grade to buy.
                _details.Show(levelBuilding,
                    (LevelBuildingGrade) ((int) _profileProvider.ActiveProfile.ProfileUpgrades.BuildingUpgrades
                        .GetValue(levelBuilding) + 1));
            });
        }

        private void UpdateSlots()
        {
            _diamondsLabel.text = $"<sprite=\"font_diamond\" index=0>{_profileProvider.ActiveProfile.ProfileWallet.Diamonds.ToKString()}";
            
            foreach (var slot in _slots)
            {
                slot.UpdateSlot();
            }
        }

    }
}
