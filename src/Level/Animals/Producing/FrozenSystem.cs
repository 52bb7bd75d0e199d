/*
 * Counts clicks on frozen animals and thaws each animal once its click count reaches the
 * configured number. An animal is handled only in an update where it has pointer-up data together
 * with the frozen marker, and each such update spawns an ice click effect.
 */
using FarmFrenzy.Common.Input;
using FarmFrenzy.FX;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Producing
{
    public class FrozenSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities
                .ForEach((Entity entity, AnimalFreeze animalFreeze, ref ProducingAnimalSettingsData producingAnimalSettingsData,
                    ref AnimalFrozenData animalFrozenData, ref PointerUpData pointerUpData) =>
                {
                    animalFrozenData.ClickCount++;
                    
                    var fxEntity = PostUpdateCommands.CreateEntity();
                    PostUpdateCommands.AddComponent(fxEntity,
                        new FxSpawnData
                        {
                            TransformData = new FarmFrenzy.Common.TransformData(),
                            Type = FxType.IceClick
                        });

                    // For example, with FrozenClicks set to 3, the third click thaws the animal.
                    // The marker removal is deferred, while UnFreeze acts immediately.
                    if (animalFrozenData.ClickCount < producingAnimalSettingsData.FrozenClicks)
                    {
                        return;
                    }

                    PostUpdateCommands.RemoveComponent<AnimalFrozenData>(entity);
                    
                    animalFreeze.UnFreeze();
                });
        }
    }
}
