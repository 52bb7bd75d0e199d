/*
 * Level weather kinds, implicitly numbered from 0 (Normal) to 4 (Cold).
 */
namespace FarmFrenzy.Core.Level
{
    public enum LevelWeather
    {
        Normal = 0,
        Hot,
        Rainy,
        Cool,
        Cold
    }
}
