/*
 * Dog behaviour states: FindDestination, Walk and Bark, numbered 0 to 2.
 */
namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    public enum DogState
    {
        FindDestination = 0,
        Walk = 1,
        Bark = 2,
    }
}
