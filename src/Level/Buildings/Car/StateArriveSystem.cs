/*
 * Once a car is in the Arrive state and its arrive animation has reported completion, adds the
 * ride's money to the level and queues a return to Idle.
 */
using FarmFrenzy.Common;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Level.Buildings.Car
{
    [UpdateAfter(typeof(StateTransitionSystem))]
    [UpdateInGroup(typeof(CarSystemGroup))]
    public class StateArriveSystem : ComponentSystem
    {
        [Inject] private LevelState _levelState;

        protected override void OnUpdate()
        {
            Entities
                .WithAll<CarArriveStateData>()
                .WithAll<CarArriveAnimationEndData>()
                .ForEach((Entity entity, ref CarRideMoneyData carRideMoneyData) =>
                {
                    _levelState.AddMoney(carRideMoneyData.MoneyCount);

                    // The Idle transition removes both arrive components and CarRideMoneyData,
                    // which takes the entity out of this query.
                    PostUpdateCommands.AddComponent(entity, new CarTransitionData
                    {
                        State = CarState.Idle,
                    });
                });
        }
    }
}
