/*
 * Counts how long each caged bear has been inside and requests DestroyCage once its cage time runs
 * out. The time limit depends on the bear cage upgrade grade in the active profile, which is read
 * once per update and applied to every caged bear. Each grade maps to its own IdleInCageTime field
 * in the bear's settings. The request is sent as BearTransitionData and applied by the transition
 * system.
 */
using System;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Profiles;
using JetBrains.Annotations;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    [UpdateInGroup(typeof(BearSystemGroup))]
    [UpdateAfter(typeof(StateTransitionSystem))]
    public class StateSystemCaged : ComponentSystem
    {
        [Inject][UsedImplicitly]
        private ProfileProvider _profileProvider;
        
        private EntityQuery _query;
        
        protected override void OnCreate()
        {
            base.OnCreate();

            // Create entity query
            EntityQueryDesc query = new EntityQueryDesc
            {
                All = new ComponentType[]
                    { 
                        ComponentType.ReadOnly<BearSettingsData>(),
                        ComponentType.ReadOnly<BearCagedStateData>(),
                    }
            };
            
            _query = GetEntityQuery(new[] { query });
        }

        protected override void OnUpdate()
        {
            // Without an injected profile provider the whole update is skipped, so caged timers do
            // not advance.
            if (_profileProvider == null) return;
            
            // Update all bears
            var cageLevel = _profileProvider.ActiveProfile.ProfileUpgrades.BuildingUpgrades.GetValue(LevelBuilding.BearCage);
            var deltaTime = Time.DeltaTime;
            Entities.With(_query).ForEach((Entity entity, Transform transform, 
                ref BearSettingsData bearSettingsData, ref BearCagedStateData bearCagedStateData) =>
            {
                // The timer grows before the check, so it already includes the current frame.
                bearCagedStateData.Time += deltaTime;
                // Take time from upgrades
                float cageTime;
                // The grade picks the limit. For example, Grade3 uses IdleInCageTime3; if that is
                // 8 s, a bear at 7.99 s plus a 0.02 s frame reaches 8.01 s and starts breaking
                // out.
                switch (cageLevel)
                {
                    case LevelBuildingGrade.Grade1:
                        cageTime = bearSettingsData.IdleInCageTime;
                        break;
                    case LevelBuildingGrade.Grade2:
                        cageTime = bearSettingsData.IdleInCageTime2;
                        break;
                    case LevelBuildingGrade.Grade3:
                        cageTime = bearSettingsData.IdleInCageTime3;
                        break;
                    case LevelBuildingGrade.Grade4:
                        cageTime = bearSettingsData.IdleInCageTime4;
                        break;
                    case LevelBuildingGrade.Grade5:
                        cageTime = bearSettingsData.IdleInCageTime5;
                        break;
                    default:
                        // Any other grade throws, but only when at least one caged bear is being
                        // updated.
                        throw new ArgumentOutOfRangeException();
                }
                // The request repeats every frame the limit is met, until the transition removes
                // the caged tag.
                if (bearCagedStateData.Time >= cageTime)
                {
                    // Start destroying cage
                    PostUpdateCommands.AddComponent(entity, new BearTransitionData
                    {
                        State = BearState.DestroyCage
                    });
                }
            });
        }
    }
}
