/*
 * Sets up a converted plane entity in the idle state and attaches the tuning values held by this
 * asset.
 */
using FarmFrenzy.Common.Conversion;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Plane
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Level/Plane Converter")]
    public class PlaneConverter : ScriptableConverter
    {
        [SerializeField]
        private PlaneSettingsData _planeSettingsData;
        
        public override void Convert(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            // The state value and the idle tag component are added together, so both describe the
            // same starting state.
            dstManager.AddComponentData(entity, new PlaneStateData
            {
                State = PlaneState.Idle
            });
            dstManager.AddComponent<PlaneIdleStateData>(entity);

            dstManager.AddComponentData(entity, _planeSettingsData);
        }
    }
}
