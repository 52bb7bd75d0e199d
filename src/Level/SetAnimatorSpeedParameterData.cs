/*
 * Float value for an animator's speed parameter.
 */
using Unity.Entities;

namespace FarmFrenzy.Level
{
    public struct SetAnimatorSpeedParameterData : IComponentData
    {
        public float Value;
    }
}
