/*
 * Animal kinds in a level, explicitly numbered 0 to 6.
 */
namespace FarmFrenzy.Core.Level.Animals
{
    public enum LevelAnimal
    {
        Duck = 0,
        Pig = 1,
        Cow = 2,
        Horse = 3,
        Foal = 4,
        Cat = 5,
        Dog = 6,
    }
}
