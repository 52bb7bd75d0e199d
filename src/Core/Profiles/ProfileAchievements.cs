/*
 * Stores the highest grade reached for each achievement, two level counters, and a flag that is
 * raised whenever a grade improves and is cleared only through its setter.
 */
using System;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileAchievements
    {
        [SerializeField] private EnumedArray<AchievementGrade, Achievement> _achievements;
        [SerializeField] private int _levelsWithGoods;
        [SerializeField] private int _levelsWithBears;
        [SerializeField] private bool _checkAchievements;

        public int LevelsWithGoods
        {
            get => _levelsWithGoods;
            set => _levelsWithGoods = value;
        }

        public int LevelsWithBears
        {
            get => _levelsWithBears;
            set => _levelsWithBears = value;
        }

        public bool CheckAchievements
        {
            get => _checkAchievements;
            set => _checkAchievements = value;
        }

        public AchievementGrade GetAchievementGrade(Achievement achievement)
        {
            return _achievements.GetValue(achievement);
        }

        /// <summary>
        /// Grades only go up: if the stored grade is already at or above the requested one by enum
        /// order, nothing changes and false is returned; otherwise the grade is stored,
        /// CheckAchievements is set and true is returned, so asking twice for the same grade gives
        /// true, then false.
        /// </summary>
        public bool CompleteAchievement(Achievement achievement, AchievementGrade achievementGrade)
        {
            if (_achievements.GetValue(achievement) >= achievementGrade) return false;
            _achievements.SetValue(achievement, achievementGrade);
            _checkAchievements = true;
            return true;
        }
    }
}
