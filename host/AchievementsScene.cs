// The AchievementsScene scene, built in code as its scene file would load.
namespace FarmFrenzy.Host
{
    public static class AchievementsScene
    {
        public static void Build()
        {
        }
    }
}
