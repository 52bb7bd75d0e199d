/*
 * Sets up a dog entity to start in the FindDestination state. It adds that state's tag component
 * and an empty walk target, ready for the dog state systems.
 */
using UnityEngine;
using FarmFrenzy.Common;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Dog
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Level/Dog Converter")]
    public class DogConverter : ScriptableProxyInstaller
    {
        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            // Add state data and Init it     
            dstManager.AddComponentData(entity, new DogStateData
            {
                State = DogState.FindDestination
            });
            
            // Add state data components
            dstManager.AddComponent<DogFindDestinationStateData>(entity);
            
            // The walk target later holds the chased bear entity and the last remaining distance.
            dstManager.AddComponent<DogWalkTargetData>(entity);
        }
    }
}
