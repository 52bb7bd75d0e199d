/*
 * Request to set an animal's movement type along with a movement modifier.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Movement
{
    public struct SetAnimalMovementData : IComponentData
    {
        public AnimalMovementType MovementType;
        public float MovementModifier;
    }
}
