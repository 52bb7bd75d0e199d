/*
 * Deactivates this object once the water pump slot reaches Grade5. It subscribes to building state
 * changes in Start, ignores other slots, and reads the pump's grade by indexing the grade list
 * with the slot value.
 */
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Level;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.LevelUI.LevelObjects.WaterPump
{
    public class WaterPumpUIDisabler: MonoBehaviour
    {
        [Inject] private LevelBuildingsState _levelBuildingsState;

        private void Start()
        {
            _levelBuildingsState.StateChanged += slot =>
            {
                if (slot != LevelBuildingSlot.WaterPumpSlot)
                    return;
                if (_levelBuildingsState.LevelBuildingsGrades[(int) LevelBuildingSlot.WaterPumpSlot] == LevelBuildingGrade.Grade5)
                {
                    gameObject.SetActive(false);
                }
            };
        }
    }
}
