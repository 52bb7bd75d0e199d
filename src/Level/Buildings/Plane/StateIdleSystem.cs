/*
 * When an idle plane receives a pointer-up, asks for the plane delivery window through a new
 * entity that carries ShowWindowData.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.LevelUI.LevelWindow;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(PlaneSystemGroup))]
    public class StateIdleSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .WithAll<PlaneIdleStateData>()
                .WithAll<PointerUpData>()
                .ForEach((Entity entity) =>
                {
                    // Made through the command buffer, so the entity appears after this system's
                    // update. One request is made per matching plane.
                    var newEntity = PostUpdateCommands.CreateEntity();

                    PostUpdateCommands.AddComponent(newEntity, new ShowWindowData
                    {
                        WindowType = LevelWindowType.PlaneDelivery,
                    });
                });
        }
    }
}
