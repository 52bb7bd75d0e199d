/*
 * Converts a warehouse box. It links the box's text label for the counter display, starts the box
 * count at one and attaches the serialized settings.
 */
using FarmFrenzy.Common.Conversion;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;

namespace FarmFrenzy.Level.Buildings.Warehouse
{
    [CreateAssetMenu(menuName = "Farm Frenzy/Level/Warehouse Box Converter")]
    public class WarehouseBoxConverter : ScriptableConverter
    {
        [SerializeField] private WarehouseBoxSettingsData _settings;
        /// <summary>
        /// Lets code that holds the converter asset read the capacity without an entity.
        /// </summary>
        public int BoxCapacity => _settings.Capacity;

        public override void Convert(GameObject gameObject, Entity entity, EntityManager dstManager,
            GameObjectConversionSystem conversionSystem)
        {
            var label = gameObject.GetComponentInChildren<TextMesh>();
            // A box without a TextMesh gets no counter component, so WarehouseBoxCounterSystem
            // skips it.
            if (label != null)
                dstManager.AddSharedComponentData(entity, new WarehouseBoxCounterData
                {
                    Label = label,
                });

            dstManager.AddComponentData(entity, new WarehouseBoxCurrentBoxesCountData
            {
                Value = 1,
            });
            dstManager.AddComponentData(entity, _settings);

            // Added with default data; nothing here sets its value.
            dstManager.AddComponent<Scale>(entity);
        }
    }
}
