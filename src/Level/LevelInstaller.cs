/*
 * Sets up the level scene's dependency container from the level picked in the active profile. It
 * scales the ambient animation to the level's timing, binds the level description, the default ECS
 * world and the level state classes as eagerly created singletons, and queues several ECS systems
 * for injection. On rainy levels only, it also creates the entity that drives rain.
 */
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Goals;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.Level.Weather.Rain;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level
{
	public class LevelInstaller : MonoInstaller
	{
		[SerializeField] private Animator _ambientAnimator;
		
		private LevelsList _levelsList;
		private RainSettingsData _rainSettingsData;
		
		private ProfileProvider _profileProvider;

		[Inject]
		public void Construct(LevelsList levelsList, RainSettingsData rainSettingsData, ProfileProvider profileProvider)
		{
			_profileProvider = profileProvider;
			_levelsList = levelsList;
			_rainSettingsData = rainSettingsData;
		}
		
		public override void InstallBindings()
		{
			// Reads the fields filled by Construct, so Zenject's injection into this installer
			// must run first.
			var selectedLevel = _profileProvider.ActiveProfile.ProfileLevels.SelectedLevel;
			var currentLevel = _levelsList.GetLevel(selectedLevel);

			var animatorState = _ambientAnimator.GetCurrentAnimatorStateInfo(0);
			// Speed is the current state's length divided by 2·Time2 − Time3, so one pass lasts
			// that many seconds. A 60-second state with Time2 300 and Time3 400 gets speed 0.3.
			var animationSpeed = animatorState.length / (2 * currentLevel.LevelTimeParameters.Time2 - currentLevel.LevelTimeParameters.Time3);
			_ambientAnimator.speed = animationSpeed;
				
			Container.Bind<ILevelDescription>().FromInstance(currentLevel);
			
			var levelWorld = World.DefaultGameObjectInjectionWorld;
			Container.BindInstance(levelWorld).AsSingle();
			// BindInterfacesAndSelfTo also registers these classes under their interfaces, which
			// is how Zenject comes to tick LevelDisastersState.
			Container.BindInterfacesAndSelfTo<LevelState>().AsSingle().NonLazy();
			Container.BindInterfacesAndSelfTo<LevelDisastersState>().AsSingle().NonLazy();
			Container.Bind<LevelAnimalsState>().AsSingle().NonLazy();
			Container.Bind<LevelBuildingsState>().AsSingle().NonLazy();
			Container.Bind<LevelGoodsState>().AsSingle().NonLazy();
			Container.Bind<LevelWaterState>().AsSingle().NonLazy();
			Container.Bind<LevelWarehouseState>().AsSingle().NonLazy();

			// These systems are created by the world rather than by the container, so they are
			// queued to receive their injections when the container resolves.
			Container.QueueForInject(levelWorld.GetOrCreateSystem<GoalMoneySystem>());
			Container.QueueForInject(levelWorld.GetOrCreateSystem<GoalAnimalSystem>());
			Container.QueueForInject(levelWorld.GetOrCreateSystem<StateSystemCaged>());
			Container.QueueForInject(levelWorld.GetOrCreateSystem<GoodsTimeToGatherSystem>());


			if (currentLevel.LevelWeather != LevelWeather.Rainy)
			{
				return;
			}
			
			var entity = levelWorld.EntityManager.CreateEntity();
			levelWorld.EntityManager.AddComponentData(entity, _rainSettingsData);
			// The first rain target time is drawn between the minimum and maximum gap, and
			// RainCurrentTimeData is added with default values.
			levelWorld.EntityManager.AddComponentData(entity, new RainTargetTimeData { Value = Random.Range(_rainSettingsData.MinTimeBetweenGrassAppear, _rainSettingsData.MaxTimeBetweenGrassAppear)});
			levelWorld.EntityManager.AddComponent<RainCurrentTimeData>(entity);
		}
	}
}
