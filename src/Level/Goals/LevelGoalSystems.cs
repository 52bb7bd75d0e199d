/*
 * ECS systems in GoalsSystemGroup that track level goals and detect when all of them are met.
 * GoalAnimalSystem, GoalGoodsSystem and GoalMoneySystem each refresh GoalCurrentValueData on goal
 * entities that carry their own goal-kind tag. The count comes from animal entities, warehouse box
 * counts or LevelState money. They run before GoalCompleteSystem, which compares each current
 * value with GoalData.TargetValue and toggles a GoalCompleteData marker. Once every goal carries
 * the marker, it destroys the goal entities and requests the Complete window through a
 * ShowWindowData entity.
 */
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.LevelUI.LevelWindow;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.Level.Goals
{
    /// <summary>
    /// Runs before GoalCompleteSystem so the completion check sees counts refreshed in the same
    /// frame.
    /// </summary>
    [UpdateInGroup(typeof(GoalsSystemGroup))]
    [UpdateBefore(typeof(GoalCompleteSystem))]
    public class GoalAnimalSystem : ComponentSystem
    {
        [Inject]
        private LevelAnimalsState _levelAnimalsState;
        
        protected override void OnUpdate()
        {
            // The count is rebuilt from zero every frame, so animals that leave the level lower
            // the goal value again.
            Entities.ForEach((
                Entity entity,
                ref GoalCurrentValueData goalCurrentValueData,
                ref GoalData goalData,
                ref GoalAnimalData goalAnimalData) =>
            {
                var animalCount = 0;
                
                var animalType = goalAnimalData.Type;
                // Nested query over all animal entities for each goal: with 2 animal goals and 30
                // animals this makes 60 checks per frame.
                Entities.ForEach((ref LevelAnimalTypeData levelAnimalType) =>
                {
                    if (levelAnimalType.Value == animalType)
                    {
                        animalCount++;
                    }
                });

                goalCurrentValueData.Value = animalCount;
            });
        }
    }


    [UpdateInGroup(typeof(GoalsSystemGroup))]
    public class GoalCompleteSystem : ComponentSystem
    {
        /// <summary>
        /// The marker changes go through PostUpdateCommands and are applied only after OnUpdate
        /// returns. A goal that reaches its target this frame still fails the HasComponent check at
        /// the end of the loop, so completion is seen one frame later.
        /// </summary>
        protected override void OnUpdate()
        {
            var goalsComplete = true;
            
            Entities.ForEach((
                Entity entity,
                ref GoalCurrentValueData goalCurrentValueData,
                ref GoalData goalData) =>
            {
                // A goal that drops back under its target loses its marker and blocks completion.
                if (goalCurrentValueData.Value < goalData.TargetValue && EntityManager.HasComponent<GoalCompleteData>(entity))
                {
                    PostUpdateCommands.RemoveComponent<GoalCompleteData>(entity);
                    goalsComplete = false;
                }
                else if (goalCurrentValueData.Value >= goalData.TargetValue && !EntityManager.HasComponent<GoalCompleteData>(entity))
                {
                    PostUpdateCommands.AddComponent<GoalCompleteData>(entity);
                }

                // Reads the marker as it stood before this frame's queued changes, so newly
                // reached goals still count as incomplete here.
                if (!EntityManager.HasComponent<GoalCompleteData>(entity))
                {
                    goalsComplete = false;
                }
            });
            
            if (!goalsComplete)
            {
                return;
            }
            
            // All goal entities are queued for destruction once every goal is complete, so this
            // completion branch does not run again for them.
            Entities.ForEach((
                Entity entity,
                ref GoalCurrentValueData goalCurrentValueData,
                ref GoalData goalData) =>
            {
                PostUpdateCommands.DestroyEntity(entity);
            });
            
            // The window request is a new entity carrying ShowWindowData, which is left for other
            // systems to consume.
            var windowEntity = PostUpdateCommands.CreateEntity();
            PostUpdateCommands.AddComponent(windowEntity,
                new ShowWindowData()
                {
                    WindowType = LevelWindowType.Complete
                });
        }
    }
    
    [UpdateInGroup(typeof(GoalsSystemGroup))]
    [UpdateBefore(typeof(GoalCompleteSystem))]
    public class GoalGoodsSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((
                Entity entity,
                ref GoalCurrentValueData goalCurrentValueData,
                ref GoalData goalData,
                ref GoalGoodsData goalGoodsData) =>
            {
                var goodsCount = 0;
                
                var goodsType = goalGoodsData.Type;
                // Sums stored box counts over every warehouse box of the goal's goods type. For
                // example, two matching boxes holding 3 and 4 give a goal value of 7.
                Entities.ForEach((
                    ref WarehouseBoxSettingsData warehouseBoxSettingsData,
                    ref WarehouseBoxCurrentBoxesCountData warehouseBoxCurrentBoxesCountData) =>
                {
                    if (warehouseBoxSettingsData.GoodsType == goodsType)
                    {
                        goodsCount += warehouseBoxCurrentBoxesCountData.Value;
                    }
                });

                goalCurrentValueData.Value = goodsCount;
            });
        }
    }

    [UpdateInGroup(typeof(GoalsSystemGroup))]
    [UpdateBefore(typeof(GoalCompleteSystem))]
    public class GoalMoneySystem : ComponentSystem
    {
        [Inject]
        private LevelState _levelState;
 
        protected override void OnUpdate()
        {
            // Skips the update while LevelState has not been injected, so the system can run
            // before injection without a null dereference.
            if (_levelState == null)
            {
                return;
            }

            var levelMoney = _levelState.Money;
            // WithAll restricts this to goal entities tagged with GoalMoneyData, and each of them
            // receives the current money total.
            Entities.WithAll<GoalMoneyData>().ForEach((
                Entity entity,
                ref GoalCurrentValueData goalCurrentValueData,
                ref GoalData goalData) =>
            {
                goalCurrentValueData.Value = levelMoney;
            });
        }
    }
}
