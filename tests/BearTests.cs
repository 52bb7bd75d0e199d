using System;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.FX;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Farm.Dog;
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Disasters;
using GameOn.EnumedArray;
using Unity.Collections;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;
using Xunit;
using static FarmFrenzy.Tests.LevelEnv;
using Bears = FarmFrenzy.Level.Animals.Wild.Bear;
using Dogs = FarmFrenzy.Level.Animals.Farm.Dog;
using Object = UnityEngine.Object;

namespace FarmFrenzy.Tests
{
    // The bear and the dog: the level's disasters spawning the bear prefab at its time, the bear's, the dog's and the
    // producing animals' bear systems and the bear's gathering in a World, injected as the level's installers do.
    // A click is the PointerUpData the pointer systems leave; the clips' events are called as the Animator would.
    [Collection(UnityCollection.Name)]
    public class BearTests : IDisposable
    {
        private readonly LevelEnv _env = new LevelEnv();
        private readonly LevelState _level;
        private readonly LevelDisastersState _disasters;
        private readonly GameObject _bear;

        public BearTests()
        {
            _bear = BearPrefab();
            var description = ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_levelGoals", new LevelGoalDescription[0])
                .Set("_disasters", new[] { new LevelDisasterSettings().Set("_disaster", LevelDisasters.Bear).Set("_timeFromStart", 30f).Set("_position", new Vector3(0f, 0f, 15f)) });
            _level = new LevelState(_env.World, description).Set("_started", true);
            _disasters = new LevelDisastersState(description, _level, new LevelDisastersPrefabs().Set("_prefabs", One(LevelDisasters.Bear, _bear)));

            // A grade-1 warehouse with room for two box slots, a bear box's.
            var transforms = new LevelBuildingsTransformData
            {
                BuildingSlots = new EnumedArray<TransformData, LevelBuildingSlot>(),
                WarehouseBoxes = One(LevelBuildingGrade.Grade1, new TransformDataArray { Count = 2 })
            };
            var buildings = new LevelBuildingsState(_env.World, null, transforms, ScriptableObject.CreateInstance<ScriptableLevelDescription>().Set("_slotsSettings", EmptySlots()), null);
            var box = _env.Prefab("BoxBear");
            box.AddComponent<ScriptableConverterBehaviour>().Set("_converter", ScriptableObject.CreateInstance<WarehouseBoxConverter>()
                .Set("_settings", new WarehouseBoxSettingsData().Set("_capacity", 1).Set("_goodsType", LevelWarehouseBox.Bear).Set("_slotsCount", 2)));
            _env.Container.BindInstance(new LevelWarehouseState(_env.World, new LevelWarehouseBoxesPrefabs().Set("_boxesPrefabs", One(LevelWarehouseBox.Bear, box)),
                buildings, transforms, new AchievementsTracker()));

            _env.Systems = new[]
            {
                typeof(ConvertToEntitySystem), typeof(Bears.StateTransitionSystem), typeof(Bears.StateSystemFindDestination), typeof(Bears.StateSystemWalk),
                typeof(DamageSystem), typeof(Bears.HealthSystem), typeof(StateSystemCaged), typeof(StateSystemDestroyCage), typeof(GatherSystem),
                typeof(BearSpeedSystem), typeof(Dogs.StateTransitionSystem), typeof(Dogs.StateSystemFindDestination), typeof(Dogs.StateSystemWalk),
                typeof(StateSystemBark), typeof(SetAnimalMovementTypeSystem), typeof(BearSystem), typeof(PointerUpCleanupSystem)
            }.Select(type => _env.World.GetOrCreateSystem(type)).ToArray();
            foreach (var system in _env.Systems) _env.Container.Inject(system);
        }

        private EntityManager Manager => _env.Manager;

        // Day 2's bear comes half a minute in and the bought dog sets off for it barking; five quick clicks cage it. Left
        // caged too long it breaks out (a click only hurts it); caged again, a click gathers it into the warehouse and the
        // car sells it for 250.
        [Fact]
        public void BearComesIsCagedByClicksBreaksOutLeftTooLongAndIsGatheredAndSoldTheDogGoesForIt()
        {
            using var game = new Game(cheats: true).NewPlayer("Ann").TutorialsOff();
            game.Do("press MainToMeta", "wait 1");
            game.WinDay();
            game.Do("press PlayLevel", "wait 3", "press BriefingWindow/Hide", "wait 1");
            game.CloseDialogs();
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 100", game.Do("press BuyDog", "texts"));
            Assert.DoesNotContain("Bear(Clone)", game.Do("wait 15", "objects Bear("));
            Assert.Contains("  Bear(Clone)\n", game.Until("  Bear(Clone)\n", "objects Bear(Clone)", 20));
            Assert.Contains("  FxDogSound(Clone)\n", game.Until("  FxDogSound(Clone)\n", "objects FxDogSound(Clone)", 20));
            game.Do("wait 2"); // the day's tutorial points at the walking bear a moment, holding clicks
            game.Do(Enumerable.Repeat("click Bear(Clone)", 5).ToArray());
            Assert.Equal(5, game.Do("objects FxBearClick").Split('\n').Count(l => l == "  FxBearClick(Clone)"));

            var free = game.Do("wait 25", "click Bear(Clone)", "objects (Clone)"); // a grade-1 cage holds 15 s, breaking it takes 5
            Assert.Contains("  FxBearClick(Clone)", free);
            Assert.DoesNotContain("BoxBear", free);
            game.Do(Enumerable.Repeat("click Bear(Clone)", 4).ToArray());
            var gathered = game.Do("click Bear(Clone)", "objects (Clone)");
            Assert.DoesNotContain("  Bear(Clone)", gathered);
            Assert.Contains("  BoxBear(Clone)", gathered);

            Assert.Contains("LevelUi/CarWindow/Page1/SellSlot1/Content/Bear/BearPrice: 250", game.Do("wait 5", "click CarGrade1(Clone)", "wait 1", "texts"));
            game.Do("press SellBear", "press CarWindow/MakeSell", "wait 15");
            Assert.Contains("LevelUi/TopPanel/LevelMoney/Label: 350", game.Do("texts"));
        }

        [Fact]
        public void BearLandsAtItsTimeKillsWhatItMeetsIsCagedByClicksAndGatheredWhileTheWarehouseHasRoom()
        {
            _level.Set("_levelTime", 29f);
            _disasters.Tick();
            _env.Frames(1);
            Assert.Null(Object.FindObjectOfType<BearProxy>());
            var bear = Land();
            Assert.Equal(BearState.Walk, State(bear));
            _env.Frames(60);
            Assert.True(bear.KillCollider.enabled);
            Assert.NotEqual(new Vector3(0f, 0f, 15f), bear.transform.position);

            // A producing animal whose bear trigger it meets dies.
            var duck = Manager.CreateEntity();
            Manager.AddComponentData(duck, new ProducingAnimalSettingsData());
            var trigger = new GameObject("BearTrigger", typeof(BoxCollider), typeof(BearTriggerHandler));
            trigger.GetComponent<BearTriggerHandler>().EntityManager = Manager;
            trigger.GetComponent<BearTriggerHandler>().AnimalEntity = duck;
            trigger.transform.position = bear.transform.position;
            _env.Frames(2);
            Object.Destroy(trigger);
            Assert.Equal(ProducingAnimalState.Die, Manager.GetComponentData<ProducingAnimalTransitionData>(duck).State);

            // Its health comes back between clicks: two clicks leave it walking, a third cages it; a click gathers it.
            Click(bear, 2);
            Assert.Equal(BearState.Walk, State(bear));
            Click(bear, 1);
            Assert.Equal(BearState.Caged, State(bear));
            Assert.False(bear.KillCollider.enabled);
            Click(bear, 1);
            Assert.True(bear == null);
            Assert.Equal(1, Manager.CreateEntityQuery(ComponentType.ReadOnly<WarehouseBoxSettingsData>()).CalculateEntityCount());

            // One clicked down on its parachute lands caged, and stays so: the bear box fills the warehouse.
            var second = Object.Instantiate(_bear, new Vector3(5f, 0f, 5f), Quaternion.identity).GetComponent<BearProxy>();
            _env.Frames(1);
            Click(second, 3);
            second.ParachuteFinish();
            _env.Frames(1);
            Click(second, 1);
            Assert.Equal(BearState.Caged, State(second));
            var fx = Manager.CreateEntityQuery(ComponentType.ReadOnly<FxSpawnData>()).ToComponentDataArray<FxSpawnData>(Allocator.Temp);
            Assert.Equal(1, fx.Count(f => f.Type == FxType.ActionNotAllowed));
        }

        [Fact]
        public void DogHoldsTheBearInFearUntilItIsCagedAndTheBearBreaksOutOfTheCageInTime()
        {
            var bear = Land();
            var dog = _env.Prefab("Dog");
            dog.AddComponent<NavMeshAgent>();
            dog.AddComponent<GameObjectEntityProxy>().Set("_proxyInstallers", new ScriptableProxyInstaller[] { Movement(6f), ScriptableObject.CreateInstance<DogConverter>() });
            var proxy = Object.Instantiate(dog, new Vector3(0f, 0f, -10f), Quaternion.identity).GetComponent<GameObjectEntityProxy>();
            _env.Frames(2);
            Assert.Equal(bear.GameObjectEntity, Manager.GetComponentData<DogWalkTargetData>(proxy.GameObjectEntity).BearEntity);
            Assert.True(Manager.HasComponent<BearAwaitsDog>(bear.GameObjectEntity));

            for (var i = 0; i < 300 && Manager.GetComponentData<DogStateData>(proxy.GameObjectEntity).State != DogState.Bark; i++) _env.Frames(1);
            Assert.Equal(DogState.Bark, Manager.GetComponentData<DogStateData>(proxy.GameObjectEntity).State);
            Assert.Equal(BearState.Fear, State(bear));
            Assert.False(bear.KillCollider.enabled);
            var held = bear.transform.position;
            _env.Frames(30);
            Assert.Equal(held, bear.transform.position);

            Click(bear, 3);
            Assert.Equal(BearState.Caged, State(bear));
            _env.Frames(2);
            Assert.Equal(Entity.Null, Manager.GetComponentData<DogWalkTargetData>(proxy.GameObjectEntity).BearEntity);

            // Past the grade-1 cage's time it breaks the cage; at the clip's end it walks again at full health.
            _env.Frames(65);
            Assert.Equal(BearState.DestroyCage, State(bear));
            bear.DestroyCage();
            _env.Frames(3);
            Assert.Equal(BearState.Walk, State(bear));
            Assert.Equal(100f, Manager.GetComponentData<BearHealthData>(bear.GameObjectEntity).Value);
            Assert.True(bear.KillCollider.enabled);
        }

        public void Dispose() => _env.Dispose();

        // The level's bear: click box and kinematic body on the root, the kill trigger (tag Bear) off until it lands,
        // health 100 losing 40 a click and restoring 5 a second, two seconds in a grade-1 cage.
        private GameObject BearPrefab()
        {
            var bear = _env.Prefab("Bear");
            bear.AddComponent<BoxCollider>();
            bear.AddComponent<Rigidbody>().isKinematic = true;
            bear.AddComponent<NavMeshAgent>();
            bear.AddComponent<Animator>();
            var kill = new GameObject("KillCollider", typeof(BoxCollider)) { tag = "Bear" };
            kill.transform.SetParent(bear.transform);
            kill.GetComponent<BoxCollider>().isTrigger = true;
            kill.GetComponent<BoxCollider>().enabled = false;
            var settings = new BearSettingsData().Set("_totalHealth", 100f).Set("_healthLossPerClick", 40f).Set("_healthRestorePerSecond", 5f)
                .Set("_idleInCageTime", 2f).Set("_destroyCageTime", 1f);
            bear.AddComponent<BearProxy>().Set("_killCollider", kill.GetComponent<BoxCollider>()).Set("_proxyInstallers",
                new ScriptableProxyInstaller[] { ScriptableObject.CreateInstance<BearProxyInstaller>().Set("_bearSettings", settings), Movement(5f) });
            return bear;
        }

        private static AnimalMovementProxyInstaller Movement(float fast) => ScriptableObject.CreateInstance<AnimalMovementProxyInstaller>()
            .Set("_movementSettings", new AnimalMovementSettingsData().Set("_baseSpeed", 3f).Set("_slowSpeed", 3f).Set("_fastSpeed", fast));

        // The bear the level spawns at its time, landed where the level puts it: the parachute clip's event ends its appearing.
        private BearProxy Land()
        {
            _level.Set("_levelTime", 30f);
            _disasters.Tick();
            _env.Frames(1);
            var bear = Object.FindObjectOfType<BearProxy>();
            Assert.Equal(BearState.Appear, State(bear));
            Assert.Equal(new Vector3(0f, 0f, 15f), bear.transform.position);
            bear.ParachuteFinish();
            _env.Frames(3);
            return bear;
        }

        private BearState State(BearProxy bear) => Manager.GetComponentData<BearStateData>(bear.GameObjectEntity).State;

        private void Click(BearProxy bear, int times)
        {
            for (var i = 0; i < times; i++)
            {
                Manager.AddComponent<PointerUpData>(bear.GameObjectEntity);
                _env.Frames(2);
            }
        }
    }
}
