// The level's world prefabs built in code, one of a kind: FX, animals, the bear, goods, buildings, warehouse boxes and
// grass. Each world object becomes an entity as in the game: ConvertToEntity (convert and inject) on the prefab root,
// the game's proxies and converters on it, the ScriptableProxyInstallers on its GameObjectEntityProxy; grass is a plain
// prefab that GrassSpawnSystem converts itself. Clip events stand for the animation events the game's methods expect.
using FarmFrenzy.Common;
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Common.Conversion;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.FX;
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Animals.Farm.Cat;
using FarmFrenzy.Level.Animals.Farm.Dog;
using FarmFrenzy.Level.Animals.Movement;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.Level.Weather.Rain;
using Unity.Entities;
using UnityEngine;
using UnityEngine.AI;

namespace FarmFrenzy.Host
{
    public static class LevelPrefabs
    {
        private const int IgnoreRaycastLayer = 2;
        private const float DieClipLength = 1.5f;
        private const float DropClipLength = 1f;
        private const float ParachuteClipLength = 3f;
        private const float ArriveClipLength = 2f;

        private static Material _material;

        // A blank effect that removes itself after its time (FxCleanUpSystem).
        public static GameObject Fx(FxType type)
        {
            var go = Build.Prefab("Fx" + type);
            go.Add<GeneratedAuthoringComponent<FxTimeData>>().Value = new FxTimeData { TotalTime = 1f };
            Convert(go);
            return go;
        }

        // A farm animal: its proxy with the movement and producing installers, the agent it walks with, the animator
        // whose die clip ends with DieAnimationComplete, the click collider (enabled while frozen) and the child
        // collider a bear's trigger meets.
        public static GameObject ProducingAnimal(LevelAnimal animal, AnimalMovementSettingsData movement,
            ProducingAnimalSettingsData producing, AnimalProducingAnimalSettingsData? grows)
        {
            var go = Build.Prefab(animal.ToString());
            Box(go, new Vector3(2f, 2f, 2f));
            Agent(go, movement);
            var animator = go.Add<Animator>();
            animator.AddEvent("State", 3, DieClipLength, nameof(AnimalProxy.DieAnimationComplete));
            var hungryAudio = go.Add<AudioSource>();
            hungryAudio.playOnAwake = false;
            hungryAudio.clip = Build.BlankClip(animal + "Hungry");

            Build.Go("Model", go.transform).Add<SkinnedMeshRenderer>().sharedMaterial = BlankMaterial();
            var bearTrigger = BearTrigger(go);

            var installers = grows.HasValue
                ? new ScriptableProxyInstaller[]
                {
                    MovementInstaller(movement), ProducingInstaller(producing),
                    Build.Asset<AnimalProducingAnimalProxyInstaller>().Set("_settings", grows.Value)
                }
                : new ScriptableProxyInstaller[] { MovementInstaller(movement), ProducingInstaller(producing) };
            Build.Wire(go.Add<AnimalProxy>().Set("_hungryAudio", hungryAudio).Set("_proxyInstallers", installers));
            go.Add<AnimalFreeze>().Set("_bearCollider", bearTrigger);
            Convert(go);
            return go;
        }

        // The cat and the dog: a walking animal whose own converter installs its states.
        public static GameObject HelperAnimal(LevelAnimal animal, AnimalMovementSettingsData movement, ScriptableProxyInstaller states)
        {
            var go = Build.Prefab(animal.ToString());
            Agent(go, movement);
            go.Add<Animator>();
            Build.Wire(go.Add<AnimalProxy>().Set("_proxyInstallers", new[] { MovementInstaller(movement), states }));
            Convert(go);
            return go;
        }

        // The bear: click collider and rigidbody on the root, the kill trigger (tag Bear) enabled after its parachute,
        // the parachute clip (its default state) ending with ParachuteFinish, the cage-breaking one with DestroyCage.
        public static GameObject Bear(BearSettingsData settings, AnimalMovementSettingsData movement)
        {
            var go = Build.Prefab("Bear");
            Box(go, new Vector3(3f, 3f, 3f));
            var body = go.Add<Rigidbody>();
            body.isKinematic = true;
            body.useGravity = false;
            Agent(go, movement);
            var animator = go.Add<Animator>();
            animator.DefineState("Appear", ParachuteClipLength);
            animator.AddStateEvent("Appear", ParachuteClipLength, nameof(BearProxy.ParachuteFinish));
            animator.AddEvent("State", (int)BearState.DestroyCage, settings.DestroyCageTime, nameof(BearProxy.DestroyCage));

            var kill = Build.Go("KillCollider", go.transform);
            kill.tag = "Bear";
            kill.layer = IgnoreRaycastLayer;
            var killCollider = Box(kill, new Vector3(3f, 3f, 3f));
            killCollider.isTrigger = true;
            killCollider.enabled = false;

            var installers = new ScriptableProxyInstaller[]
            {
                Build.Asset<BearProxyInstaller>().Set("_bearSettings", settings), MovementInstaller(movement)
            };
            Build.Wire(go.Add<BearProxy>().Set("_killCollider", killCollider).Set("_proxyInstallers", installers));
            Convert(go);
            return go;
        }

        // Goods on the field: click collider, the drop clip ending with DropFinish, time to gather and the appear easing.
        public static GameObject Goods(LevelGoods goods, GoodsTimeToGatherData timeToGather, EasingSettingsData appear)
        {
            var go = Build.Prefab(goods.ToString());
            Box(go, new Vector3(2f, 2f, 2f));
            go.Add<Animator>().AddEvent("Drop", 1, DropClipLength, nameof(GoodsProxy.DropFinish));
            BearTrigger(go);
            var installers = new ScriptableProxyInstaller[]
            {
                Build.Asset<GoodsProxyInstaller>().Set("_timeToGather", timeToGather),
                Build.Asset<EasingTransformScaleProxyInstaller>().Set("_easingSettings", appear)
            };
            Build.Wire(go.Add<GoodsProxy>().Set("_proxyInstallers", installers));
            Convert(go);
            return go;
        }

        // The field clicked to plant grass: a unit box with its top face at the slot's height, sized by the slot's
        // scale (the level 1 tutorial knows the field by its scale).
        public static GameObject GrassField(GrassFieldData data)
        {
            var go = Build.Prefab("GrassField");
            var box = Box(go, Vector3.one);
            box.center = new Vector3(0f, -0.5f, 0f);
            Proxy<GameObjectEntityProxy>(go, Build.Asset<GrassFieldProxyInstaller>().Set("_grassFieldData", data));
            Convert(go);
            return go;
        }

        public static GameObject Grass(string name) => Build.Prefab(name);

        public static GameObject BuildingGrass() => Build.Prefab("BuildingGrass");

        // An empty building slot: an entity for LevelBuildingsState to replace.
        public static GameObject BuildingSite()
        {
            var go = Build.Prefab("BuildingSite");
            Proxy<GameObjectEntityProxy>(go);
            Convert(go);
            return go;
        }

        public static GameObject WaterPump(LevelBuildingGrade grade, WaterPumpSettingsData settings)
        {
            var go = Building(LevelBuilding.WaterPump, grade, new Vector3(4f, 6f, 4f));
            go.Add<Animator>();
            Proxy<WaterPumpProxy>(go, Build.Asset<WaterPumpProxyInstaller>().Set("_settings", settings));
            Convert(go);
            return go;
        }

        // The top pump waters the field itself, as rain does.
        public static GameObject RainPump(LevelBuildingGrade grade, RainSettingsData rain)
        {
            var go = Building(LevelBuilding.WaterPump, grade, new Vector3(4f, 6f, 4f));
            go.Add<Animator>();
            Proxy<WaterPumpProxy>(go, Build.Asset<WaterPump5ProxyInstaller>().Set("_settings", rain));
            Convert(go);
            return go;
        }

        public static GameObject Warehouse(LevelBuildingGrade grade, int capacity)
        {
            var go = Building(LevelBuilding.Warehouse, grade, new Vector3(10f, 6f, 10f));
            Proxy<GameObjectEntityProxy>(go, Build.Asset<WarehouseProxyInstaller>().Set("_warehouseCapacity", new WarehouseCapacityData { Value = capacity }));
            Convert(go);
            return go;
        }

        // The car: clicked while idle, its arrive clip (State 2) ends with ArriveAnimationComplete.
        public static GameObject Car(LevelBuildingGrade grade, CarSettingsData settings)
        {
            var go = Building(LevelBuilding.Car, grade, new Vector3(4f, 3f, 6f));
            go.Add<Animator>().AddEvent("State", (int)CarState.Arrive, ArriveClipLength, nameof(CarAnimatorProxy.ArriveAnimationComplete));
            Proxy<GameObjectEntityProxy>(go);
            go.Add<ScriptableConverterBehaviour>().Set("_converter", Build.Asset<CarConverter>().Set("_carSettingsData", settings));
            go.Add<CarAnimatorProxy>();
            go.Add<PointerColliderProxy>();
            Convert(go);
            return go;
        }

        // The plane: clicked while idle, its landing clip (State 3, after the goods drop) ends with ArriveAnimationComplete.
        public static GameObject Plane(LevelBuildingGrade grade, PlaneSettingsData settings)
        {
            var go = Building(LevelBuilding.Plane, grade, new Vector3(6f, 3f, 6f));
            go.Add<Animator>().AddEvent("State", (int)PlaneState.AwaitAnimationEnd, ArriveClipLength, nameof(PlaneAnimatorProxy.ArriveAnimationComplete));
            Proxy<GameObjectEntityProxy>(go);
            go.Add<ScriptableConverterBehaviour>().Set("_converter", Build.Asset<PlaneConverter>().Set("_planeSettingsData", settings));
            go.Add<PlaneAnimatorProxy>();
            go.Add<PointerColliderProxy>();
            Convert(go);
            return go;
        }

        public static GameObject Producer(LevelBuilding building, LevelBuildingGrade grade, ProducerBuildingSettingsData settings, GoodsWithCount[] cost)
        {
            var go = Building(building, grade, new Vector3(8f, 6f, 8f));
            go.Add<Animator>();
            Proxy<ProducerBuildingProxy>(go, Build.Asset<ProducerBuildingInstaller>().Set("_settings", settings).Set("_productionCost", cost));
            Convert(go);
            return go;
        }

        // A warehouse box with its counter label.
        public static GameObject WarehouseBox(LevelWarehouseBox box, WarehouseBoxSettingsData settings)
        {
            var go = Build.Prefab("Box" + box);
            Build.Go("Label", go.transform).Add<TextMesh>();
            go.Add<ScriptableConverterBehaviour>().Set("_converter", Build.Asset<WarehouseBoxConverter>().Set("_settings", settings));
            Convert(go);
            return go;
        }

        private static GameObject Building(LevelBuilding building, LevelBuildingGrade grade, Vector3 size)
        {
            var go = Build.Prefab(building + "Grade" + ((int)grade + 1));
            Box(go, size);
            return go;
        }

        private static T Proxy<T>(GameObject go, params ScriptableProxyInstaller[] installers) where T : GameObjectEntityProxy =>
            Build.Wire(go.Add<T>().Set("_proxyInstallers", installers));

        private static void Convert(GameObject go) => go.Add<ConvertToEntity>().ConversionMode = ConvertToEntity.Mode.ConvertAndInjectGameObject;

        // A box collider standing on the object's origin.
        private static BoxCollider Box(GameObject go, Vector3 size)
        {
            var box = go.Add<BoxCollider>();
            box.size = size;
            box.center = new Vector3(0f, size.y / 2f, 0f);
            return box;
        }

        private static void Agent(GameObject go, AnimalMovementSettingsData movement) => go.Add<NavMeshAgent>().speed = movement.SlowSpeed;

        // Inside the click collider and out of the pointer's ray casts, as the bear's trigger meets it.
        private static Collider BearTrigger(GameObject go)
        {
            var trigger = Build.Go("BearTrigger", go.transform);
            trigger.layer = IgnoreRaycastLayer;
            trigger.Add<BearTriggerHandler>();
            return Box(trigger, new Vector3(1.5f, 1.5f, 1.5f));
        }

        private static AnimalMovementProxyInstaller MovementInstaller(AnimalMovementSettingsData movement) =>
            Build.Asset<AnimalMovementProxyInstaller>().Set("_movementSettings", movement);

        private static ProducingAnimalProxyInstaller ProducingInstaller(ProducingAnimalSettingsData producing) =>
            Build.Asset<ProducingAnimalProxyInstaller>().Set("_productingAnimalSettings", producing);

        private static Material BlankMaterial()
        {
            if (_material != null) return _material;
            _material = new Material(Shader.Find("Standard")) { name = "Blank" };
            _material.color = Color.white;
            return _material;
        }
    }
}
