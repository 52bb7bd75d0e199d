/*
 * Sets up a car entity at conversion. The car starts in the Idle state with a matching idle tag
 * and gets the serialized settings.
 */
using System;
using FarmFrenzy.Common.Conversion;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Car
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Level/Car Converter")]
    public class CarConverter : ScriptableConverter
    {
        [SerializeField] private CarSettingsData _carSettingsData;

        public override void Convert(GameObject gameObject, Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            // CarStateData and CarIdleStateData are set together, so the stored state and the tag
            // that StateIdleSystem queries agree from the first frame.
            dstManager.AddComponentData(entity, new CarStateData
            {
                State = CarState.Idle,
            });

            dstManager.AddComponent<CarIdleStateData>(entity);
            dstManager.AddComponentData(entity, _carSettingsData);
        }
    }
}
