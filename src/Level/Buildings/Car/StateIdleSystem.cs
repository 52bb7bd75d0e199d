/*
 * When an idle car receives a pointer-up, asks for the car delivery window by creating a new
 * entity that carries ShowWindowData.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.LevelUI.LevelWindow;
using Unity.Entities;

namespace FarmFrenzy.Level.Buildings.Car
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(CarSystemGroup))]
    public class StateIdleSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .WithAll<CarIdleStateData>()
                .WithAll<PointerUpData>()
                .ForEach((Entity entity) =>
                {
                    // The request is a separate entity made through the command buffer. It appears
                    // after this system's update, one per matching car per frame.
                    var newEntity = PostUpdateCommands.CreateEntity();

                    PostUpdateCommands.AddComponent(newEntity, new ShowWindowData
                    {
                        WindowType = LevelWindowType.CarDelivery,
                    });
                });
        }
    }
}
