/*
 * Does for the plane what CarDeliveryInfoSystem does for the car, without money text. Once per
 * frame, for each PlaneDeliveryInfo panel, it checks for entities that have plane flight state and
 * plane settings. A matching entity shows the panel and updates the ETA and the bar. No match
 * hides the panel. The Hidden flag limits Show and Hide calls to changes of state.
 */
using System;
using FarmFrenzy.Level.Buildings.Plane;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.LevelUI.Delivery.Plane
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class PlaneDeliveryInfoSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((PlaneDeliveryInfo planeDeliveryInfo) =>
            {
                bool planeFlights = false;
                
                // Each matching plane entity overwrites the displayed values, so with several
                // entities the last one processed is shown.
                Entities.ForEach((
                    ref PlaneFlightStateData planeFlightStateData,
                    ref PlaneSettingsData planeSettingsData) =>
                {
                    planeFlights = true;
                    
                    if (planeDeliveryInfo.Hidden)
                    {
                        planeDeliveryInfo.Hidden = false;
                        planeDeliveryInfo.Content.Show();
                    }

                    // Remaining seconds are FlightTime from the settings minus the elapsed
                    // FlightTime; 30 and 12 give 18 seconds, shown as "00:18".
                    var remainingTimespan = TimeSpan.FromSeconds(planeSettingsData.FlightTime - planeFlightStateData.FlightTime);
                    planeDeliveryInfo.EtaText.text = remainingTimespan.ToString(@"mm\:ss");
                    // Elapsed fraction of the flight; 12 of 30 gives a fill of 0.4.
                    planeDeliveryInfo.Bar.fillAmount = planeFlightStateData.FlightTime / planeSettingsData.FlightTime;
                });

                if (!planeFlights)
                {
                    if (!planeDeliveryInfo.Hidden)
                    {
                        planeDeliveryInfo.Hidden = true;
                        planeDeliveryInfo.Content.Hide();
                    }
                }
            });
        }
    }
}
