/*
 * Float value for the animator's destroy-cage parameter.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public struct SetAnimatorDestroyCageParameterData : IComponentData
    {
        public float Value;
    }
}
