/*
 * Requests the die transition for each producing animal that a bear has triggered, unless the
 * animal is already dying. It runs after the eat system within the producing-animal group.
 */
using FarmFrenzy.Level.Animals.Wild.Bear;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    [UpdateInGroup(typeof(ProducingAnimalSystemGroup))]
    [UpdateAfter(typeof(StateSystemEat))]
    public class BearSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .WithNone<AnimalDieStateData>()
                .WithAll<BearTriggeredData>()
                .ForEach((Entity entity, ref ProducingAnimalSettingsData animalSettingsData) =>
                {
                    PostUpdateCommands.AddComponent(entity, new ProducingAnimalTransitionData {State = ProducingAnimalState.Die});
                });
        }
    }
}
