// The PreloaderScene scene, built in code as its scene file would load.
namespace FarmFrenzy.Host
{
    public static class PreloaderScene
    {
        public static void Build()
        {
        }
    }
}
