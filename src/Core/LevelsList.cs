/*
 * Ordered list of level assets plus season groupings, with lookups between a position and a level
 * asset.
 */
using System.Linq;
using FarmFrenzy.Core.Level;
using UnityEngine;

namespace FarmFrenzy.Core
{
    [System.Serializable]
    public class LevelsList
    {
        [SerializeField] private ScriptableLevelDescription[] _levels;
        [SerializeField] private LevelsSeason[] _levelsSeasons;

        /// <summary>
        /// Builds a new array without the last configured season: four entries give three, and none
        /// give none.
        /// </summary>
        public LevelsSeason[] LevelsSeasons => _levelsSeasons.Take(_levelsSeasons.Length - 1).ToArray();
        public int LevelsCount => _levels.Length;

        public ScriptableLevelDescription GetLevel(int index)
        {
            return _levels[index];
        }

        /// <summary>
        /// Linear search using Unity object equality; -1 means the asset is not in the list.
        /// </summary>
        public int GetLevelIndex(ScriptableLevelDescription levelConfig)
        {
            for (int i = 0; i < LevelsCount; i++)
            {
                if (_levels[i] == levelConfig)
                {
                    return i;
                }
            }
            return -1;
        }
    }
}
