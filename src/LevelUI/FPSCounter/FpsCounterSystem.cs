/*
 * Shows a smoothed frames-per-second value on every entity that has FpsCounterData and a
 * TextMeshPro text. Each frame the stored frame time moves 10% of the way toward the latest delta,
 * and the FPS value is its rounded inverse.
 */
using TMPro;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;

namespace FarmFrenzy.LevelUI.FPSCounter
{
    [UpdateInGroup(typeof(UISystemGroup))]
    public class FpsCounterSystem : ComponentSystem
    {
        private float _deltaTime;

        protected override void OnUpdate()
        {
            // A moving average: at a stored 0.02 s with a new delta of 0.04 s, it becomes 0.022 s,
            // shown as 45 FPS.
            _deltaTime += (Time.DeltaTime - _deltaTime) * 0.1f;
            float fps = math.round(1.0f / _deltaTime);

            Entities.ForEach((ref FpsCounterData fpsCounterData, TextMeshProUGUI textMeshPro) =>
            {
                textMeshPro.text = $"FPS: {fps}";
            });
        }
    }
}
