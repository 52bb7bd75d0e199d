/*
 * Writes the water pump price, prefixed with a money sprite tag, into a text field each frame. The
 * query built in OnEnable must match exactly one settings entity because GetSingleton needs one;
 * with none or several the text keeps its last value.
 */
using FarmFrenzy.Level.Buildings.WaterPump;
using TMPro;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.LevelUI.LevelObjects.WaterPump
{
    public class WaterPumpPrice : MonoBehaviour
    {
        [SerializeField] private TextMeshProUGUI _text;
        private EntityManager _entityManager;
        private EntityQuery _waterPumpsQuery;

        private void OnEnable()
        {
            _waterPumpsQuery = World.DefaultGameObjectInjectionWorld.EntityManager.CreateEntityQuery(
                ComponentType.ReadWrite<WaterPumpSettingsData>());
        }

        private void Update()
        {
            if (_waterPumpsQuery.CalculateEntityCount() != 1)
                return;

            var settings = _waterPumpsQuery.GetSingleton<WaterPumpSettingsData>();
            _text.text = "<sprite=\"font_money\" index=0>" + (settings.Price).ToString();
        }
    }
}
