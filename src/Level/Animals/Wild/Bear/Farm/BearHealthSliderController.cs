/*
 * Gives a slider fill as bear health divided by the settings' total health, clamped so anything
 * above total reads 1 and below zero reads 0.
 */
using UnityEngine;

namespace FarmFrenzy.Level.Animals.Wild.Bear.Farm
{
    public static class BearHealthSliderController
    {
        public static float GetSliderValue01(BearSettingsData bearSettingsData, BearHealthData bearHealthData)
        {
            return Mathf.Clamp01(bearHealthData.Value / bearSettingsData.TotalHealth);
        }
    }
}
