// The MetaScene scene, built in code as its scene file would load.
namespace FarmFrenzy.Host
{
    public static class MetaScene
    {
        public static void Build()
        {
        }
    }
}
