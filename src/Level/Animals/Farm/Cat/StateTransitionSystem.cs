/*
 * Defines the cat's current-state and requested-transition components, and swaps the per-state tag
 * components when a transition is applied. The base system decides when PerformTransition runs.
 * Here only fromState chooses the swap, since a cat has just the two tagged states.
 */
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    public struct CatStateData : IStateData<CatState>, IComponentData
    {
        public CatState State { get; set; }
    }
    
    public struct CatTransitionData : IStateData<CatState>, IComponentData
    {
        public CatState State { get; set; }
    }

    [UpdateInGroup(typeof(CatSystemGroup))]
    public class StateTransitionSystem : BaseStateTransitionSystem<CatState, CatStateData, CatTransitionData>
    {
        protected override void PerformTransition(Entity entity, CatState fromState, CatState toState)
        {
            switch (fromState)
            {
                case CatState.FindDestination:
                    // The tag swaps are deferred, so the state systems see the new tag on a later
                    // update.
                    PostUpdateCommands.RemoveComponent<CatFindDestinationStateData>(entity);
                    PostUpdateCommands.AddComponent<CatWalkStateData>(entity);
                    break;
                case CatState.Walk:
                    PostUpdateCommands.RemoveComponent<CatWalkStateData>(entity);
                    PostUpdateCommands.AddComponent<CatFindDestinationStateData>(entity);
                    break;
            }
        }
    }
}
