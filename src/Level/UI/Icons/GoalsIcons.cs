/*
 * Inspector-filled table giving the sprite shown for each LevelGoal type.
 */
using FarmFrenzy.Core.Level;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.UI.Icons
{
    [System.Serializable]
    public class GoalsIcons
    {
        [SerializeField]
        private EnumedArray<Sprite, LevelGoal> _icons;

        public Sprite GetGoalIcon(LevelGoal levelGoal)
        {
            return _icons.GetValue(levelGoal);
        }
    }
}
