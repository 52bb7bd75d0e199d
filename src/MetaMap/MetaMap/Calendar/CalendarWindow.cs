/*
 * Calendar window that pages through seasons of levels. Show finds the season that contains the
 * selected level, and UpdateButtons draws that season: its name, the arrow buttons and one item
 * per level. Clicking an item calls SelectLevel, which stores the new selected level, refreshes
 * the SmallCalendar and redraws. Hide returns to the main view through MetaMapController while the
 * fourth level is locked; JustHide always just closes.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.Calendar
{
    public class CalendarWindow : GameWindow
    {
        [Inject] private LocalizationProvider _localizationProvider;
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private LevelsList _levelsList;
        
        [SerializeField] private MetaMapController _metaMapController;
        [SerializeField] private SmallCalendar _smallCalendar;
        [SerializeField] private TextMeshProUGUI _seasonLabel;
        [SerializeField] private Button _leftButton;
        [SerializeField] private Button _rightButton;
        [SerializeField] private GameObject _collectorMessage;
        [SerializeField] private CalendarWindowItem[] _items;

        private int _selectedSeason;

        public override void Hide()
        {
            // LevelResults[3] is the fourth level overall; while it is Locked, closing goes
            // through MetaToMain instead of the base hide.
            if (_profileProvider.ActiveProfile.ProfileLevels.LevelResults[3] == Core.Level.LevelResult.Locked)
            {
                _metaMapController.MetaToMain();
                return;
            }
            
            base.Hide();
        }

        public void JustHide()
        {
            base.Hide();
        }
        
        public override void Show(bool immediate, Action callback = null)
        {
            base.Show(immediate, callback);
            
            int firstLevel = 0;
            // Running totals of season sizes: with seasons of 10 and 12 levels and level 14
            // selected, the total after season 0 is 10 (not above 14), and after season 1 it is
            // 22, so season 1 is picked; if no total exceeds the selection, the previous season is
            // kept.
            for (int i = 0; i < _levelsList.LevelsSeasons.Length; i++)
            {
                firstLevel += _levelsList.LevelsSeasons[i].LevelsCount;
                if (firstLevel > _profileProvider.ActiveProfile.ProfileLevels.SelectedLevel)
                {
                    _selectedSeason = i;
                    break;
                }
            }

            UpdateButtons();
        }

        /// <summary>
        /// The season index is not clamped here; it stays in range only because UpdateButtons hides
        /// the arrow at each end.
        /// </summary>
        public void ScrollLeft()
        {
            _selectedSeason--;
            UpdateButtons();
        }

        public void ScrollRight()
        {
            _selectedSeason++;
            UpdateButtons();
        }

        private void UpdateButtons()
        {
            var profile = _profileProvider.ActiveProfile;
            
            int firstLevel = 0;
            
            _seasonLabel.text = _localizationProvider.GetString(_levelsList.LevelsSeasons[_selectedSeason].SeasonNameLocaleKey);
            
            _leftButton.gameObject.SetActive(_selectedSeason > 0);
            _rightButton.gameObject.SetActive(_selectedSeason < _levelsList.LevelsSeasons.Length - 1);
            
            // This gives the global index of the season's first level; in the example above,
            // season 1 starts at 10, so item i shows level 10 + i.
            for (int i = 0; i < _selectedSeason; i++)
            {
                firstLevel += _levelsList.LevelsSeasons[i].LevelsCount;
            }

            for (int i = 0; i < _items.Length; i++)
            {
                var item = _items[i];
                // Items past the season's level count are hidden; if a season has more levels than
                // there are items, the extra levels get no item.
                if (i >= _levelsList.LevelsSeasons[_selectedSeason].LevelsCount)
                {
                    item.gameObject.SetActive(false);
                    continue;
                }
                item.gameObject.SetActive(true);
                
                item.Init(profile.ProfileLevels.LevelResults[firstLevel + i],
                    profile.ProfileLevels.SelectedLevel == firstLevel + i, firstLevel + i,
                    SelectLevel);
            }
        }

        private void SelectLevel(int index)
        {
            _profileProvider.ActiveProfile.ProfileLevels.SelectedLevel = index;
            _smallCalendar.UpdateDay();
            UpdateButtons();
        }
    }
}
