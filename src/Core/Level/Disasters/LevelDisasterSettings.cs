/*
 * Inspector data for one scheduled disaster on a level: its kind, time from level start, position
 * and frozen-animal count. AchievementsTracker.CompleteLevel reads Disaster to detect bear levels.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Level.Disasters
{
    [Serializable]
    public class LevelDisasterSettings
    {
        [SerializeField] private LevelDisasters _disaster;

        [SerializeField] private float _timeFromStart;

        [SerializeField] private Vector3 _position;

        [SerializeField] private int _frozenAnimalsCount;

        public LevelDisasters Disaster => _disaster;

        public float TimeFromStart => _timeFromStart;

        public Vector3 Position => _position;

        public int FrozenAnimalsCount => _frozenAnimalsCount;
    }
}
