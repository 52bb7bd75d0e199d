/*
 * Serialized icon table indexed by achievement and then by grade; GetIcon reads the achievement
 * entry first, then the grade within it.
 */
using System;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Achievements
{
    [Serializable]
    public class AchievementsIcons
    {
        [SerializeField]
        private EnumedArray<EnumedArray<Sprite, AchievementGrade>, Achievement> _icons;

        public Sprite GetIcon(Achievement achievement, AchievementGrade achievementGrade)
        {
            return _icons.GetValue(achievement).GetValue(achievementGrade);
        }
    }
}
