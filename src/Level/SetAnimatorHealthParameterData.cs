/*
 * Float value for an animator's health parameter.
 */
using Unity.Entities;

namespace FarmFrenzy.Level
{
    public struct SetAnimatorHealthParameterData : IComponentData
    {
        public float Value;
    }
}
