/*
 * Sets up a converted cat entity to start in the find-destination state, with that state's tag and
 * an empty walk-target record for the cat systems to fill in.
 */
using FarmFrenzy.Common;
using UnityEngine;
using Unity.Entities;

namespace FarmFrenzy.Level.Animals.Farm.Cat
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Level/Cat Converter")]
    public class CatConverter : ScriptableProxyInstaller
    {
        public override void Install(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            // The stored state and the tag added next must match, because the transition system
            // removes the tag that belongs to the current state.
            dstManager.AddComponentData(entity, new CatStateData {State = CatState.FindDestination});
            dstManager.AddComponent<CatFindDestinationStateData>(entity);
            dstManager.AddComponent<CatWalkTargetData>(entity);
        }
    }
}
