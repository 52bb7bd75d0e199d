/*
 * Serializable easing setup: a duration, an EasingFunction curve, and start and end values.
 */
using System;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Common.Animation.Easing
{
    [Serializable]
    public struct EasingSettingsData : IComponentData
    {
        public float TotalTime;
        public EasingFunction.Ease Function;
        public float StartValue;
        public float EndValue;
    }
}
