// A level scene (one per weather), built in code as its scene file would load.
using FarmFrenzy.Core.Level;

namespace FarmFrenzy.Host
{
    public static class LevelScene
    {
        public static void Build(LevelWeather weather)
        {
        }
    }
}
