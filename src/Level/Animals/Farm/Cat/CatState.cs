/*
 * Cat behaviour states: FindDestination is 0 and Walk is 1.
 */
namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    public enum CatState
    {
        FindDestination = 0,
        Walk = 1,
    }
}
