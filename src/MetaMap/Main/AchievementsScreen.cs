/*
 * Drives the scene screen that lists achievements. On Awake it hides the details panel and the
 * black rect, turns off achievement checking on the active profile, activates the object for each
 * achievement's current grade and saves the profile. ShowInfo fills the details panel with the
 * grade name, icon and all three tier descriptions. Exit reloads the meta scene.
 */
using System;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.UI;
using GameOn.EnumedArray;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Scenes;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.Main
{
    public class AchievementsScreen : MonoBehaviour
    {
        [Inject] private Preloader _preloader;
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private LocalizationProvider _localizationProvider;
        
        [SerializeField] private GameUiElement _details;
        [SerializeField] private Image _icon;
        [SerializeField] private TextMeshProUGUI _grade;
        [SerializeField] private TextMeshProUGUI _text;
        [SerializeField] private EnumedArray<EnumedArray<Sprite, AchievementGrade>, Achievement> _achievementsIcons;
        [SerializeField] private EnumedArray<EnumedArray<GameObject, AchievementGrade>, Achievement> _achievements;
        [SerializeField] private BlackRect _blackRect;
        
        private void Awake()
        {
            _details.Hide(true);
            _blackRect.Hide(true);

            // The flag is saved together with the grade display by SaveActiveProfile at the end of
            // Awake.
            _profileProvider.ActiveProfile.ProfileAchievements.CheckAchievements = false;
            
            // Index i is cast to Achievement, so _achievements needs one entry per enum value in
            // enum order; only the object for the earned grade is activated.
            for (int i = 0; i < _achievements.Length; i++)
            {
                _achievements.GetValue((Achievement) i)
                    .GetValue(_profileProvider.ActiveProfile.ProfileAchievements.GetAchievementGrade((Achievement) i))
                    .SetActive(true);
            }
            
            _profileProvider.SaveActiveProfile();
        }
        
        public void Exit()
        {
            _preloader.LoadMetaScene();
        }

        public void ShowInfo(Achievement achievement)
        {
            // While the panel is visible, further clicks are ignored, so the text and icon stay as
            // they are until the panel is hidden.
            if (_details.Shown)
            {
                return;
            }
            
            var grade = _profileProvider.ActiveProfile.ProfileAchievements.GetAchievementGrade(achievement);
            // The key uses the lower-cased grade name; a grade named Gold gives
            // "achievement_name_gold", and None gives an empty label.
            _grade.text = grade == AchievementGrade.None ? "" : _localizationProvider.GetString("achievement_name_" + grade.ToString().ToLower());
            _icon.sprite = _achievementsIcons.GetValue(achievement).GetValue(grade);
            // All three tiers are always listed, each as a tier label followed by the key
            // "achievement_<name>_<tier>", whatever grade has been earned.
            _text.text = _localizationProvider.GetString("achievement_name_bronze") + ": " +
                         _localizationProvider.GetString("achievement_" + achievement.ToString().ToLower() + "_bronze") + "\n" +
                         _localizationProvider.GetString("achievement_name_silver") + ": " +
                         _localizationProvider.GetString("achievement_" + achievement.ToString().ToLower() + "_silver") + "\n" +
                         _localizationProvider.GetString("achievement_name_gold") + ": " +
                         _localizationProvider.GetString("achievement_" + achievement.ToString().ToLower() + "_gold");
            _details.Show(false);
        }
    }
}
