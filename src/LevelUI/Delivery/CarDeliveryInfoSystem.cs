/*
 * Updates every CarDeliveryInfo panel once per frame in the UI system group. For each panel it
 * looks for entities that have car ride state, car settings and ride money data. If one exists,
 * the panel is shown and its money, remaining time and progress bar are filled in. If none exists,
 * the panel is hidden. The panel's Hidden flag makes sure Show and Hide are called only on a
 * change of state.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Level.Buildings.Car;
using Unity.Entities;
using Zenject;


namespace FarmFrenzy.LevelUI.Delivery
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class CarDeliveryInfoSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((CarDeliveryInfo carDeliveryInfo) =>
            {
                bool carRides = false;
                
                // Runs for each entity that has all three ride components; if several match, the
                // last one processed decides the displayed values.
                Entities.ForEach((
                    ref CarRideStateData carRideStateData,
                    ref CarSettingsData carSettingsData, 
                    ref CarRideMoneyData carRideMoneyData) =>
                {
                    if (carDeliveryInfo.Hidden)
                    {
                        carDeliveryInfo.Hidden = false;
                        carDeliveryInfo.Content.Show();
                    }

                    carRides = true;
                    
                    // The money amount is formatted with ToKString and placed after a TextMeshPro
                    // sprite tag.
                    carDeliveryInfo.MoneyText.text = $"<sprite=\"font_money\" index=0>{carRideMoneyData.MoneyCount.ToKString()}";

                    // Remaining time is the configured ride time minus the elapsed time; with a
                    // ride time of 60 and 45 elapsed this is 15 seconds, shown as "00:15".
                    var remainingTimespan = TimeSpan.FromSeconds(carSettingsData.RideTime - carRideStateData.RideTime);
                    carDeliveryInfo.EtaText.text = remainingTimespan.ToString(@"mm\:ss");

                    // Elapsed share of the ride; 45 of 60 seconds fills the bar to 0.75.
                    carDeliveryInfo.Bar.fillAmount = carRideStateData.RideTime / carSettingsData.RideTime;
                });

                // No ride entity was found this frame, so the panel is hidden if it is still
                // visible.
                if (!carRides)
                {
                    if (!carDeliveryInfo.Hidden)
                    {
                        carDeliveryInfo.Hidden = true;
                        carDeliveryInfo.Content.Hide();
                    }
                }
            });
        }
    }
}
