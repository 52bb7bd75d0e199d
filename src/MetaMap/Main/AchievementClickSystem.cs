/*
 * Turns achievement clicks into UI and effects. Each update, every entity that has both a
 * pointer-up marker and AchievementClickData opens that achievement's details on the
 * AchievementsScreen and queues a HouseClick effect. The screen is found in the scene on the first
 * update and cached after that.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Common.Input;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.FX;
using Unity.Entities;
using UnityEngine;

namespace FarmFrenzy.MetaMap.Main
{
    public class AchievementClickSystem : ComponentSystem
    {
        private AchievementsScreen _screen;
        
        protected override void OnUpdate()
        {
            if (_screen == null)
            {
                _screen = Object.FindObjectOfType<AchievementsScreen>();
            }
            
            Entities.WithAll<PointerUpData>().ForEach((ref AchievementClickData achievementClickData) =>
            {
                _screen.ShowInfo(achievementClickData.Type);
                
                // The spawn request goes through PostUpdateCommands, so the new entity is created
                // after the ForEach finishes rather than while entities are being iterated; its
                // TransformData is left at default values.
                var spawnRequest = PostUpdateCommands.CreateEntity();
                PostUpdateCommands.AddComponent(spawnRequest, new FxSpawnData
                {
                    TransformData = new TransformData(),
                    Type = FxType.HouseClick
                });
            });
        }
    }
}
