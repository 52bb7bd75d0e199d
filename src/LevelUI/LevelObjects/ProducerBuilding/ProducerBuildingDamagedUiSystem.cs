/*
 * Shows each damaged-state UI element while its slot holds a broken producer building, and hides
 * it otherwise. For every UI element the system scans all broken buildings, and a building in the
 * same slot shows the element and marks it found. The Hidden flag mirrors the last Show or Hide
 * call, so each runs only on a change rather than every frame.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using Unity.Entities;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class ProducerBuildingDamagedUiSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((ProducerBuildingDamagedUi producerBuildingDamagedUi) =>
            {
                var buildingExists = false;
                Entities.ForEach((
                    ref ProducerBuildingBroken producerBuildingBroken, 
                    ref LevelBuildingSlotData slotData, 
                    ref ProducerBuildingSettingsData producerBuildingSettingsData) =>
                {
                    if (slotData.Value != producerBuildingDamagedUi.BuildingSlotIndex)
                        return;
                    
                    if (producerBuildingDamagedUi.Hidden)
                    {
                        producerBuildingDamagedUi.Hidden = false;
                        producerBuildingDamagedUi.Show();
                    }
                    
                    buildingExists = true;
                });
                
                // With no broken building in this slot the element is hidden, unless it already
                // is.
                if (buildingExists)
                    return; 
                
                if (producerBuildingDamagedUi.Hidden)
                {
                    return;
                }

                producerBuildingDamagedUi.Hidden = true;
                producerBuildingDamagedUi.Hide();
            });
        }
    }
}
