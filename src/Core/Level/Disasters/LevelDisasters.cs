/*
 * Disaster kinds a level can have: Bear is 0 and Cold is 1.
 */
namespace FarmFrenzy.Core.Level.Disasters
{
    public enum LevelDisasters
    {
        Bear = 0,
        Cold = 1,
    }
}
