// The project context's installers and the settings, prefabs and assets they hand on, built in code in their
// plainest working form.
using Zenject;

namespace FarmFrenzy.Host
{
    public static class ProjectAssets
    {
        public static void CreateProjectContext()
        {
            ProjectContext.Create();
        }
    }
}
