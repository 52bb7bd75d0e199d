/*
 * Producing animal states, implicitly numbered from Idle (0) to Die (4).
 */
namespace FarmFrenzy.Level.Animals.Producing
{
    public enum ProducingAnimalState
    {
        Idle = 0,
        Walk,
        FindDestination,
        Eat,
        Die
    }
}
