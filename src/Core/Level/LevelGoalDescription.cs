/*
 * Serialized pair of a goal kind and the target number for that goal, stored in level
 * descriptions.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Level
{
    [Serializable]
    public class LevelGoalDescription
    {
        [SerializeField] private LevelGoal _type;
        [SerializeField] private int _targetValue;

        public LevelGoal Type => _type;
        public int TargetValue => _targetValue;
    }
}
