// The CreditsScene scene, built in code as its scene file would load.
namespace FarmFrenzy.Host
{
    public static class CreditsScene
    {
        public static void Build()
        {
        }
    }
}
