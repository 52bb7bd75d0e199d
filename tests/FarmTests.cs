using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.FX;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.Level.Weather;
using GameOn.EnumedArray;
using Unity.Core;
using Unity.Entities;
using UnityEngine;
using Xunit;
using Pump = FarmFrenzy.Level.Buildings.WaterPump;

namespace FarmFrenzy.Tests
{
    // The field, the water pump and the producing animals: their systems in a World, given the level's states as the
    // level's installers inject them.
    public class FarmTests
    {
        private double _elapsed;

        private static (World world, LevelState state, ComponentSystemBase[] systems) Level(int money)
        {
            var world = new World("level");
            var level = ScriptableObject.CreateInstance<ScriptableLevelDescription>()
                .Set("_money", money).Set("_levelGoals", new LevelGoalDescription[0]).Set("_slotsSettings", LevelEnv.EmptySlots());
            var state = new LevelState(world, level).Set("_started", true);

            var field = world.GetOrCreateSystem<GrassFieldSystem>();
            field.Init(new LevelWaterState(world), new WeatherGrassSettings().Set("_grassHealthMin", 40f).Set("_grassHealthMax", 60f), state,
                new LevelBuildingsState(world, null, new LevelBuildingsTransformData { BuildingSlots = new EnumedArray<TransformData, LevelBuildingSlot>() }, level, null));
            var systems = new ComponentSystemBase[]
            {
                field, world.GetOrCreateSystem<Pump.StateTransitionSystem>(), world.GetOrCreateSystem<Pump.StateSystemIdle>().Set("_levelState", state),
                world.GetOrCreateSystem<Pump.StateSystemWork>(), world.GetOrCreateSystem<PointerUpCleanupSystem>()
            };
            return (world, state, systems);
        }

        private static Entity WaterPump(EntityManager manager, int water)
        {
            var pump = manager.CreateEntity();
            manager.AddComponentData(pump, new WaterPumpStateData { State = WaterPumpState.Idle });
            manager.AddComponentData(pump, new WaterPumpWaterLevelData { Value = water });
            manager.AddComponentData(pump, new WaterPumpSettingsData().Set("_workTime", 2f).Set("_capacity", 12).Set("_price", 20));
            return pump;
        }

        private void Frame(World world, ComponentSystemBase[] systems, float delta = 1f)
        {
            world.SetTime(new TimeData(_elapsed += delta, delta));
            foreach (var system in systems) system.Update();
        }

        private static int Count<T>(World world) => world.EntityManager.CreateEntityQuery(typeof(T)).CalculateEntityCount();

        [Fact]
        public void FieldPlantsGrassWithThePumpsWaterAndTheEmptyPumpRefillsForItsPrice()
        {
            var (world, state, systems) = Level(100);
            using var _ = world;
            var manager = world.EntityManager;
            var pump = WaterPump(manager, 4);
            var field = manager.CreateEntity();
            manager.AddComponentData(field, new GrassFieldData().Set("_grassCountPerClick", 3).Set("_grassPositionRadius", 3f));

            manager.AddComponentData(field, new PointerUpData());
            manager.AddComponentData(pump, new PointerUpData());
            Frame(world, systems);
            Assert.Equal(3, Count<GrassSpawnData>(world));
            Assert.Equal(1, manager.GetComponentData<WaterPumpWaterLevelData>(pump).Value);
            Assert.Equal(100, state.Money); // a pump with water left is not refilled

            manager.AddComponentData(field, new PointerUpData());
            manager.AddComponentData(pump, new PointerUpData());
            Frame(world, systems);
            Assert.Equal(4, Count<GrassSpawnData>(world));
            Assert.Equal(0, manager.GetComponentData<WaterPumpWaterLevelData>(pump).Value);
            Assert.Equal(80, state.Money);
            Frame(world, systems);
            Assert.Equal(WaterPumpState.Work, manager.GetComponentData<WaterPumpStateData>(pump).State);

            Frame(world, systems);
            Frame(world, systems);
            Assert.Equal(12, manager.GetComponentData<WaterPumpWaterLevelData>(pump).Value);
            Assert.Equal(WaterPumpState.Idle, manager.GetComponentData<WaterPumpStateData>(pump).State);
        }

        [Fact]
        public void EmptyPumpIsRefusedWhenMoneyIsShort()
        {
            var (world, state, systems) = Level(10);
            using var _ = world;
            var pump = WaterPump(world.EntityManager, 0);

            world.EntityManager.AddComponentData(pump, new PointerUpData());
            Frame(world, systems);
            Frame(world, systems);

            Assert.Equal(10, state.Money);
            Assert.Equal(WaterPumpState.Idle, world.EntityManager.GetComponentData<WaterPumpStateData>(pump).State);
            Assert.Equal(FxType.ActionNotAllowed, world.EntityManager.CreateEntityQuery(typeof(FxSpawnData)).GetSingleton<FxSpawnData>().Type);
        }

        [Fact]
        public void HungryAnimalEatsGrassBackToHealthAndOneWithoutGrassDies()
        {
            using var world = new World("level");
            var manager = world.EntityManager;
            ComponentSystemBase[] systems = { world.GetOrCreateSystem<StateSystemEat>(), world.GetOrCreateSystem<HealthSystem>() };
            var grass = manager.CreateEntity();
            manager.AddComponentData(grass, new GrassHealthData { CurrentValue = 50f });
            var eating = Animal(manager, 20f);
            manager.AddComponentData(eating, new AnimalEatStateData());
            manager.AddComponentData(eating, new AnimalGrassTargetData { GrassEntity = grass });
            var starving = Animal(manager, 35f);

            Frame(world, systems);
            Assert.True(manager.HasComponent<AnimalLowHealthData>(starving));
            Assert.True(manager.GetComponentObject<AnimalProxy>(starving).GetComponent<AudioSource>().isPlaying);
            Assert.Equal(AnimalMovementType.Fast, manager.GetComponentData<SetAnimalMovementData>(starving).MovementType);
            Assert.Equal(45f, manager.GetComponentData<AnimalHealthData>(eating).CurrentHealth, 3);

            Frame(world, systems);
            Assert.Equal(70f, manager.GetComponentData<AnimalHealthData>(eating).CurrentHealth, 3);
            Assert.Equal(ProducingAnimalState.FindDestination, manager.GetComponentData<ProducingAnimalTransitionData>(eating).State);
            for (var i = 0; i < 4; i++) Frame(world, systems);
            Assert.False(manager.HasComponent<ProducingAnimalTransitionData>(starving));
            Frame(world, systems);
            Assert.Equal(ProducingAnimalState.Die, manager.GetComponentData<ProducingAnimalTransitionData>(starving).State);

            foreach (var proxy in manager.CreateEntityQuery(typeof(AnimalProxy)).ToComponentArray<AnimalProxy>())
                Object.DestroyImmediate(proxy.gameObject);
        }

        // A producing animal as its proxy installers convert it: health 100, low at 30, losing 5 and eating 25 a second.
        private static Entity Animal(EntityManager manager, float health)
        {
            var go = new GameObject("Duck", typeof(AnimalProxy), typeof(AudioSource));
            go.GetComponent<AudioSource>().clip = AudioClip.Create("Hungry", 44100, 1, 44100, false);
            go.GetComponent<AnimalProxy>().Set("_hungryAudio", go.GetComponent<AudioSource>());
            var animal = manager.CreateEntity();
            manager.AddComponentObject(animal, go.GetComponent<AnimalProxy>());
            manager.AddComponentData(animal, new ProducingAnimalSettingsData().Set("_healthLossPerSecond", 5f).Set("_lowHealth", 30f)
                .Set("_totalHealth", 100f).Set("_eatPerSecond", 25f));
            manager.AddComponentData(animal, new AnimalHealthData { CurrentHealth = health });
            manager.AddComponentData(animal, new AnimalMovementSettingsData());
            return animal;
        }
    }
}
