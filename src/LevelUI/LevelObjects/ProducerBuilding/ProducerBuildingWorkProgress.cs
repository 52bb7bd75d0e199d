/*
 * Shows a work progress bar over a building slot while a working producer building occupies it.
 * Conversion reads the slot from the parent and hides the bar at once. Each frame, the system
 * matches the bar to working buildings in the same slot. It shows the bar on first match and sets
 * the fill from elapsed work time. It hides the bar once no working building remains.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.LevelUI.Animation;
using FarmFrenzy.UI;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    public class ProducerBuildingWorkProgress : GameUiElement, IConvertGameObjectToEntity
    {
        public LevelBuildingSlot BuildingSlotIndex => _buildingSlotIndex;
        private LevelBuildingSlot _buildingSlotIndex;
        [SerializeField] private Image _barImage;
        public Image BarImage => _barImage;

        /// <summary>
        /// Tracks visibility so Show and Hide run only on a change, not every frame.
        /// </summary>
        public bool Hidden
        {
            get;
            set;
        }

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            Hidden = true;
            Hide(true);
            // The bar starts hidden, so the first working building it sees triggers Show.
            _buildingSlotIndex = GetComponentInParent<ProducerBuildingUiSlot>().BuildingSlotIndex;
        }
    }

    [UpdateInGroup(typeof(UISystemGroup))]
    public class ProducerBuildingWorkProgressSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach(
                (ProducerBuildingWorkProgress producerBuildingWorkProgress) =>
                {
                    var buildingExists = false;

                    Entities.ForEach((ref ProducerBuildingWorkStateData producerBuildingWorkStateData,
                        ref LevelBuildingSlotData producerBuildingSlotData,
                        ref ProducerBuildingSettingsData producerBuildingSettingsData) =>
                    {
                        // Buildings in other slots are skipped.
                        if (producerBuildingSlotData.Value != producerBuildingWorkProgress.BuildingSlotIndex)
                            return;

                        if (producerBuildingWorkProgress.Hidden)
                        {
                            producerBuildingWorkProgress.Hidden = false;
                            producerBuildingWorkProgress.Show();
                        }

                        buildingExists = true;
                        // Fill is elapsed time over total work time. For example, 3 of 12 seconds
                        // gives 0.25.
                        producerBuildingWorkProgress.BarImage.fillAmount = producerBuildingWorkStateData.CurrentTime /
                                                                           producerBuildingSettingsData.WorkTime;
                    });

                    // When no working building is found, the bar hides once. The Hidden check
                    // keeps Hide from repeating on later frames.
                    if (buildingExists)
                        return;

                    if (producerBuildingWorkProgress.Hidden)
                        return;

                    producerBuildingWorkProgress.Hidden = true;
                    producerBuildingWorkProgress.Hide(false);
                });
        }
    }
}
