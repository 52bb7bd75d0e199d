/*
 * Inspector-filled table mapping each LevelBuilding value to the button sprites used when offering
 * it for purchase.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level.Buildings;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Level.UI.Icons
{
    [System.Serializable]
    public class BuyBuildingIcons
    {
        [SerializeField]
        private EnumedArray<ButtonSprites, LevelBuilding> _icons;

        public ButtonSprites GetButtonSprites(LevelBuilding levelBuilding)
        {
            return _icons.GetValue(levelBuilding);
        }
    }
}
