/*
 * A component system in SpawnSystemGroup whose update performs no work.
 */
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings
{
    [UpdateInGroup(typeof(SpawnSystemGroup))]
    public class SpawnCarPlaneSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            
        }
    }
}
