/*
 * Holds a level's time thresholds and diamond rewards, turning a finish time into a LevelResult
 * tier and a tier into the diamonds it pays.
 */
using System;
using UnityEngine;

namespace FarmFrenzy.Core.Level
{
    [Serializable]
    public class LevelTimeParameters
    {
        [SerializeField] private int _diamonds1;
        [SerializeField] private float _time2;
        [SerializeField] private int _diamonds2;
        [SerializeField] private float _time3;
        [SerializeField] private int _diamonds3;
        [SerializeField] private float _timeDeveloper;

        public float Time2 => _time2;
        public float Time3 => _time3;
        public float TimeDeveloper => _timeDeveloper;

        /// <summary>
        /// Pays the reward of one tier alone; PurpleStar pays the same as ThreeStars, and any other
        /// value, such as Locked or Unlocked, throws.
        /// </summary>
        public int GetDiamondsCount(LevelResult levelResult)
        {
            switch (levelResult)
            {
                case LevelResult.Complete:
                    return _diamonds1;
                case LevelResult.TwoStars:
                    return _diamonds2;
                case LevelResult.ThreeStars:
                    return _diamonds3;
                case LevelResult.PurpleStar:
                    return _diamonds3;
                default:
                    throw new ArgumentOutOfRangeException(nameof(levelResult), levelResult, null);
            }
        }

        /// <summary>
        /// Tiers are tested fastest first with strict less-than, so the first match wins; with
        /// _timeDeveloper 120, _time3 200 and _time2 300, a time of 150 gives ThreeStars and
        /// exactly 200 gives TwoStars.
        /// </summary>
        public LevelResult GetLevelResult(float time)
        {
            if (time < _timeDeveloper)
            {
                return LevelResult.PurpleStar;
            }
            if (time < _time3)
            {
                return LevelResult.ThreeStars;
            }
            if (time < _time2)
            {
                return LevelResult.TwoStars;
            }
            return LevelResult.Complete;
        }

        /// <summary>
        /// _diamonds1 is paid every time, and each higher reward is added only when newResult
        /// reaches a tier that oldResult did not, compared by enum order; going from TwoStars to
        /// ThreeStars pays _diamonds1 + _diamonds3.
        /// </summary>
        public int GetDiamondsCount(LevelResult oldResult, LevelResult newResult)
        {
            var diamonds = _diamonds1;
            if (newResult >= LevelResult.TwoStars && oldResult < LevelResult.TwoStars)
            {
                diamonds += _diamonds2;
            }
            if (newResult >= LevelResult.ThreeStars && oldResult < LevelResult.ThreeStars)
            {
                diamonds += _diamonds3;
            }
            return diamonds;
        }
    }
}
