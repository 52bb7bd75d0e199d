/*
 * Animal movement speeds: Slow is 0 and the default, Fast is 1.
 */
namespace FarmFrenzy.Level.Animals.Movement
{
    public enum AnimalMovementType
    {
        Slow = 0,
        Fast = 1,
    }
}
