using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.Car;
using Unity.Core;
using Unity.Entities;
using Xunit;

namespace FarmFrenzy.Tests
{
    public class CarStateTests
    {
        [Fact]
        public void RidingCarArrivesAfterItsRideTime()
        {
            using var world = new World("t");
            var group = world.GetOrCreateSystem<CarSystemGroup>();
            group.AddSystemToUpdateList(world.GetOrCreateSystem<StateRideSystem>());
            group.AddSystemToUpdateList(world.GetOrCreateSystem<StateTransitionSystem>());
            group.SortSystemUpdateList();

            var manager = world.EntityManager;
            var car = manager.CreateEntity();
            manager.AddComponentData(car, new CarStateData { State = CarState.Ride });
            manager.AddComponentData(car, new CarSettingsData().Set("_rideTime", 2f));
            manager.AddComponentData(car, new CarRideStateData());

            var elapsed = 0.0;
            void Frame()
            {
                elapsed += 1.0;
                world.SetTime(new TimeData(elapsed, 1f));
                group.Update();
            }

            Frame();
            Assert.False(manager.HasComponent<CarTransitionData>(car));
            Frame();
            Assert.Equal(CarState.Arrive, manager.GetComponentData<CarTransitionData>(car).State);
            Frame();

            Assert.Equal(CarState.Arrive, manager.GetComponentData<CarStateData>(car).State);
            Assert.True(manager.HasComponent<CarArriveStateData>(car));
            Assert.False(manager.HasComponent<CarRideStateData>(car));
            Assert.False(manager.HasComponent<CarTransitionData>(car));
            Assert.Equal((int)CarState.Arrive, manager.GetComponentData<SetAnimatorStateParameterData>(car).Value);
        }
    }
}
