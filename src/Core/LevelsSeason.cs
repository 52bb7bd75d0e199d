/*
 * Serialized season entry: a localization key for its name and how many levels it groups.
 */
using UnityEngine;

namespace FarmFrenzy.Core
{
    [System.Serializable]
    public class LevelsSeason
    {
        [SerializeField] private string _seasonNameLocaleKey;
        [SerializeField] private int _levelsCount;

        public string SeasonNameLocaleKey => _seasonNameLocaleKey;
        public int LevelsCount => _levelsCount;
    }
}
