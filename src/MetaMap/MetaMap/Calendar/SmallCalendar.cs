/*
 * Compact display of the selected level: a localized "day" word followed by the 1-based level
 * number, plus that level's weather icon. It refreshes on enable and whenever CalendarWindow calls
 * UpdateDay after a selection.
 */
using System.Globalization;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap.Calendar
{
    public class SmallCalendar : MonoBehaviour
    {
        [Inject] private LocalizationProvider _localizationProvider;
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private LevelsList _levelsList;

        [SerializeField] private Sprite[] _weatherIcons;
        [SerializeField] private TextMeshProUGUI _dayLabel;
        [SerializeField] private Image _weatherIcon;
        
        private void OnEnable()
        {
            UpdateDay();
        }

        public void UpdateDay()
        {
            int selectedLevel = _profileProvider.ActiveProfile.ProfileLevels.SelectedLevel;
            // The number uses the invariant culture, so selected level 0 is shown as day 1.
            _dayLabel.text = $"{_localizationProvider.GetString("ui_day")} {(selectedLevel + 1).ToString(CultureInfo.InvariantCulture)}";
            // The icon array is indexed by the LevelWeather value and needs a sprite for every
            // value used by a level.
            _weatherIcon.sprite = _weatherIcons[(int) _levelsList.GetLevel(selectedLevel).LevelWeather];
        }
    }
}
