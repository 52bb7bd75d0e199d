/*
 * Level progress for a profile: the selected level and one LevelResult per level.
 */
using System;
using FarmFrenzy.Core.Level;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class ProfileLevels
    {
        [SerializeField] private int _selectedLevel;
        [SerializeField] private LevelResult[] _levelResults;

        public int SelectedLevel
        {
            get => _selectedLevel;
            set => _selectedLevel = value;
        }

        public LevelResult[] LevelResults => _levelResults;

        /// <summary>
        /// Returns 0 when the first level is locked, otherwise the first Unlocked index, otherwise
        /// the last index; for Complete, TwoStars, Unlocked, Locked it gives 2, and an empty array
        /// throws.
        /// </summary>
        public int GetLastAvailableLevelIndex()
        {
            if (LevelResults[0] == LevelResult.Locked) return 0;
            int availableIndex = LevelResults.Length - 1;
            for (int i = 0; i < LevelResults.Length; i++)
            {
                if (LevelResults[i] == LevelResult.Unlocked)
                {
                    return i;
                }
            }
            return availableIndex;
        }
    }
}
