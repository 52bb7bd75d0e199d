/*
 * Shows the level 22 hint: once the level has started, each frame it searches producer buildings
 * for one whose goods type is Cheese. On a match it points an up arrow at that building with Delay
 * 3 and IgnoreButton set, then completes step 0. Start builds the building query and removes the
 * component on any other level.
 */
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using Unity.Entities;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel22 : TutorialStep
    {
        [Inject]
        private LevelState _levelState;

        private EntityManager _entityManager;
        private EntityQuery _buildingQuery;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level22;

        private void Start()
        {
            // Only a selected level index of 21 keeps the component; any other value destroys it
            // before the query is built.
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 21)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Buildings that carry EasingProgressData are excluded from the query.
            _buildingQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<Transform>(), ComponentType.ReadOnly<ProducerBuildingSettingsData>(), ComponentType.Exclude<EasingProgressData>());
        }

        private void Update()
        {
            if (!_levelState.Started) return;

            if (!IsStepComplete(0))
            {
                ShowStep1();
            }
        }

        private void ShowStep1()
        {
            if (IsStepComplete(0)) return;

            // All three arrays come from the same query with no structural change between them, so
            // index i refers to one building throughout. An empty query simply gives empty arrays.
            var transforms = _buildingQuery.ToComponentArray<Transform>();
            var producerBuildingSettingsDatas = _buildingQuery.ToComponentDataArray<ProducerBuildingSettingsData>(Unity.Collections.Allocator.Persistent);
            var entities = _buildingQuery.ToEntityArray(Unity.Collections.Allocator.Persistent);
            // With no Cheese producer, step 0 stays incomplete and the search runs again next
            // frame.
            for (int i = 0; i < producerBuildingSettingsDatas.Length; i++)
            {
                if (producerBuildingSettingsDatas[i].GoodsType == LevelGoods.Cheese)
                {
                    TutorialWindow.Instance.Show(new TutorialDescription
                    {
                        Text = "tutorial_level22_1",
                        ArrowType = ArrowType.Up,
                        Offset = Vector3.zero,
                        TutorialButtonImage = null,
                        TutorialEntity = entities[i],
                        TutorialEntityPosition = transforms[i].position,
                        Delay = 3f,
                        IgnoreButton = true
                    });
                    CompleteStep(0);
                    break;
                }
            }

            // Both Persistent arrays are disposed whether or not a match was found.
            producerBuildingSettingsDatas.Dispose();
            entities.Dispose();
        }
    }
}
