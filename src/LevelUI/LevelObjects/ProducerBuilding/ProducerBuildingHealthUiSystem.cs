/*
 * Keeps each producer building health bar in step with the building in its slot. For each bar it
 * scans the buildings that have health, slot and settings data. A building in the bar's slot with
 * health below its total shows the bar and sets its fill. Otherwise the bar is hidden, and the
 * Hidden flag limits Show and Hide to state changes.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using Unity.Entities;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class ProducerBuildingHealthUiSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((ProducerBuildingHealthUi producerBuildingHealthUi) =>
            {
                var buildingExists = false;
                Entities.ForEach((
                    ref ProducerBuildingHealthData producerBuildingHealthData, 
                    ref LevelBuildingSlotData slotData, 
                    ref ProducerBuildingSettingsData producerBuildingSettingsData) =>
                {
                    // A building at or above full health counts as absent, so full health hides
                    // its bar.
                    if (slotData.Value != producerBuildingHealthUi.BuildingSlotIndex || producerBuildingHealthData.CurrentHealth >= producerBuildingSettingsData.TotalHealth)
                        return;
                    
                    if (producerBuildingHealthUi.Hidden)
                    {
                        producerBuildingHealthUi.Hidden = false;
                        producerBuildingHealthUi.Show();
                    }
                    
                    buildingExists = true;
                    producerBuildingHealthUi.BarImage.fillAmount = producerBuildingHealthData.CurrentHealth / producerBuildingSettingsData.TotalHealth;
                });
                
                if (buildingExists)
                    return; 
                
                if (producerBuildingHealthUi.Hidden)
                {
                    return;
                }

                producerBuildingHealthUi.Hidden = true;
                producerBuildingHealthUi.Hide();
            });
        }
    }
}
