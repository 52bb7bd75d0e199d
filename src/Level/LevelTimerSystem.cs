/*
 * Timer system placed in the level group whose update currently does no work.
 */
using FarmFrenzy.Common;
using FarmFrenzy.LevelUI.LevelWindow;
using Unity.Entities;

namespace FarmFrenzy.Level
{
    [UpdateInGroup(typeof(LevelSystemGroup))]
    public class LevelTimerSystem : ComponentSystem
    {
        protected override void OnUpdate() { }
    }
}
