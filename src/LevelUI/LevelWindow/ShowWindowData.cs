/*
 * Request to show a level window of the given type.
 */
using Unity.Entities;

namespace FarmFrenzy.LevelUI.LevelWindow
{
    public struct ShowWindowData : IComponentData
    {
        public LevelWindowType WindowType;
    }
}
