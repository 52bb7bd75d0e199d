/*
 * Integer value for an animator's state parameter.
 */
using Unity.Entities;

namespace FarmFrenzy.Level
{
    public struct SetAnimatorStateParameterData : IComponentData
    {
        public int Value;
    }
}
