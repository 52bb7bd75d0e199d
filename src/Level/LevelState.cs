/*
 * Holds the running state of one level: the money balance, the elapsed play time and whether play
 * is running. At construction it also turns each goal in the level description into an ECS entity
 * in the given world. StartLevel clears the achievement tracker's per-level statistics and lets
 * Tick add frame time to the clock until StopLevel; Zenject calls Tick every frame because the
 * class is an ITickable. Money changes only through TrySpendMoney and AddMoney.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level.Goals;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level
{
    public class LevelState : ITickable
    {
        /// <summary>
        /// Zenject fills this field by injection after the constructor has run, so the constructor
        /// cannot use it; StartLevel is the only member here that reads it.
        /// </summary>
        [Inject]
        private AchievementsTracker _achievementsTracker;

        /// <summary>
        /// Seconds of play accumulated by Tick. Neither StartLevel nor StopLevel resets it, so
        /// stopping and starting again continues from the previous total.
        /// </summary>
        private float _levelTime;
        /// <summary>
        /// Starts at the description's Money and changes only through TrySpendMoney and AddMoney.
        /// </summary>
        private int _money;
        /// <summary>
        /// Gates both Tick's time accumulation and StartLevel's one-time statistics reset.
        /// </summary>
        private bool _started;

        public int Money => _money;
        public float LevelTime => _levelTime;
        public bool Started => _started;

        public LevelState(World world, ILevelDescription levelDescription)
        {
            _levelTime = 0.0f;
            _money = levelDescription.Money;

            // The index advances for every description, including None entries that InitGoal
            // skips, so each goal's Index equals its position in LevelGoals. For goals
            // [MoneyCount, None, EggCount] the created entities get indices 0 and 2.
            var goalId = 0;

            foreach (var levelGoalDescription in levelDescription.LevelGoals)
            {
                InitGoal(world.EntityManager, goalId, levelGoalDescription);
                goalId++;
            }
        }

        /// <summary>
        /// Creates one goal entity carrying GoalData (index, type, target value) and a
        /// GoalCurrentValueData left at its default for other code to raise. The switch then adds
        /// one kind-specific component: GoalMoneyData for the money goal, GoalGoodsData for Count
        /// goals on goods, GoalAnimalData for animal goals, or GoalGoodsGatherData for Gather
        /// goals, which LevelWarehouseState increments when matching goods are stored.
        /// </summary>
        private void InitGoal(EntityManager entityManager, int goalIndex, LevelGoalDescription goalDescription)
        {
            // None entries produce no entity, but they still consume an index in the constructor.
            if (goalDescription.Type == LevelGoal.None)
            {
                return;
            }

            var goalData = new GoalData
            {
                Index = goalIndex,
                Type = goalDescription.Type,
                TargetValue = goalDescription.TargetValue
            };
            goalData.Index = goalIndex;

            // The entity and its GoalData exist before the switch runs, so a type that reaches the
            // default case throws after the entity is already in the world.
            var goal = entityManager.CreateEntity();
            entityManager.AddComponentData(goal, goalData);
            entityManager.AddComponent<GoalCurrentValueData>(goal);

            switch (goalData.Type)
            {
                case LevelGoal.MoneyCount:
                    entityManager.AddComponent<GoalMoneyData>(goal);
                    break;
                case LevelGoal.BaconCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData() { Type = LevelWarehouseBox.Bacon });
                    break;
                case LevelGoal.EggCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData() { Type = LevelWarehouseBox.Egg });
                    break;
                case LevelGoal.BaconAndEggsCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData() { Type = LevelWarehouseBox.BaconAndEggs });
                    break;
                case LevelGoal.CakeCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData() { Type = LevelWarehouseBox.Cake });
                    break;
                // CreamCount and SourCreamCount both track LevelWarehouseBox.SourCream, so either
                // goal type counts the same goods. CreamGather and SourCreamGather share it the
                // same way.
                case LevelGoal.CreamCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData() { Type = LevelWarehouseBox.SourCream });
                    break;
                case LevelGoal.PieCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData() { Type = LevelWarehouseBox.Pie });
                    break;
                case LevelGoal.PigCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData() { Type = LevelAnimal.Pig });
                    break;
                case LevelGoal.DuckCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData() { Type = LevelAnimal.Duck });
                    break;
                case LevelGoal.DogCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData() { Type = LevelAnimal.Dog });
                    break;
                case LevelGoal.CatCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData() { Type = LevelAnimal.Cat });
                    break;
                case LevelGoal.BaconGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData() { Type = LevelWarehouseBox.Bacon });
                    break;
                case LevelGoal.EggGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData() { Type = LevelWarehouseBox.Egg });
                    break;
                case LevelGoal.BaconAndEggsGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData() { Type = LevelWarehouseBox.BaconAndEggs });
                    break;
                case LevelGoal.CakeGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData() { Type = LevelWarehouseBox.Cake });
                    break;
                case LevelGoal.CreamGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData() { Type = LevelWarehouseBox.SourCream });
                    break;
                case LevelGoal.PieGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData() { Type = LevelWarehouseBox.Pie });
                    break;
                case LevelGoal.MilkCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Milk });
                    break;
                case LevelGoal.BurgerCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Burger });
                    break;
                case LevelGoal.CottageCheeseCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.CottageCheese });
                    break;
                case LevelGoal.CheeseCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Cheese });
                    break;
                case LevelGoal.PizzaCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Pizza });
                    break;
                case LevelGoal.LeavenCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Leaven });
                    break;
                case LevelGoal.TomatoesCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Tomatoes });
                    break;
                case LevelGoal.PizzaDoughCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.PizzaDough });
                    break;
                case LevelGoal.CutletsCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Cutlets });
                    break;
                case LevelGoal.BunsCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.Buns });
                    break;
                case LevelGoal.SourCreamCount:
                    entityManager.AddComponentData(goal, new GoalGoodsData { Type = LevelWarehouseBox.SourCream });
                    break;
                case LevelGoal.MilkGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Milk });
                    break;
                case LevelGoal.BurgerGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Burger });
                    break;
                case LevelGoal.CottageCheeseGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.CottageCheese });
                    break;
                case LevelGoal.CheeseGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Cheese });
                    break;
                case LevelGoal.PizzaGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Pizza });
                    break;
                case LevelGoal.LeavenGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Leaven });
                    break;
                case LevelGoal.TomatoesGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Tomatoes });
                    break;
                case LevelGoal.PizzaDoughGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.PizzaDough });
                    break;
                case LevelGoal.CutletsGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Cutlets });
                    break;
                case LevelGoal.BunsGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Buns });
                    break;
                case LevelGoal.SourCreamGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.SourCream });
                    break;
                case LevelGoal.CowCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData { Type = LevelAnimal.Cow });
                    break;
                case LevelGoal.HorseCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData { Type = LevelAnimal.Horse });
                    break;
                case LevelGoal.FoalCount:
                    entityManager.AddComponentData(goal, new GoalAnimalData { Type = LevelAnimal.Foal });
                    break;
                // BearGather is counted by LevelWarehouseState.TryAddBear rather than TryAddGoods,
                // through the Bear box type.
                case LevelGoal.BearGather:
                    entityManager.AddComponentData(goal, new GoalGoodsGatherData { Type = LevelWarehouseBox.Bear });
                    break;
                // Any LevelGoal value without a case throws here, and the exception propagates out
                // of the LevelState constructor.
                default:
                    throw new System.ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// Spends only when the balance covers the whole amount. With 100 money, spending 100
        /// succeeds and leaves 0, while spending 101 returns false and leaves the balance at 100.
        /// </summary>
        public bool TrySpendMoney(int value)
        {
            if (value > _money)
            {
                return false;
            }

            _money -= value;
            return true;
        }

        /// <summary>
        /// Adds the amount as given, with no cap on the balance.
        /// </summary>
        public void AddMoney(int value)
        {
            _money += value;
        }

        /// <summary>
        /// Time.deltaTime is the length of the previous frame, so LevelTime sums play time only for
        /// frames in which the level is started.
        /// </summary>
        public void Tick()
        {
            if (!_started)
            {
                return;
            }
            _levelTime += Time.deltaTime;
        }

        /// <summary>
        /// Only the first call after construction, or after StopLevel, clears the tracker's level
        /// statistics. Repeated calls while already running return early and keep the statistics
        /// collected so far.
        /// </summary>
        public void StartLevel()
        {
            if (_started)
            {
                return;
            }

            _achievementsTracker.ClearLevelStatistics();
            _started = true;
        }

        /// <summary>
        /// Pauses the clock without resetting LevelTime or money. A later StartLevel resumes
        /// counting but clears the achievement statistics again.
        /// </summary>
        public void StopLevel()
        {
            _started = false;
        }
    }
}
