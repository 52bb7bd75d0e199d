/*
 * On the level whose selected-level value is 6, points at the producer building whose goods type
 * is BaconAndEggs, once the level has started. Start removes the component on other levels and
 * builds a query over all producer buildings. Update keeps calling ShowStep1 until step 0 is
 * complete, and each call scans the query for that building.
 */
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Farm.Cat;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel7 : TutorialStep
    {
        [Inject] private LevelState _levelState;

        private EntityManager _entityManager;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level7;

        private EntityQuery _buildingQuery;
        
        private void Start()
        {
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 6)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            _buildingQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<ProducerBuildingSettingsData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
        }

        private void Update()
        {
            if (!_levelState.Started)
                return;

            // No count check is done here. With no buildings, the scan loop runs zero times and
            // the step stays open.
            if (!IsStepComplete(0))
            {
                ShowStep1();
            }
        }
        
        private void ShowStep1()
        {
            if (IsStepComplete(0))
                return;

            // All three arrays are read from the same query with no change between them, so index
            // i refers to one building in each. The two NativeArrays use TempJob and are disposed
            // after the loop.
            var transforms = _buildingQuery.ToComponentArray<Transform>();
            var settingsData = _buildingQuery.ToComponentDataArray<ProducerBuildingSettingsData>(Unity.Collections.Allocator.TempJob);
            var entities = _buildingQuery.ToEntityArray(Unity.Collections.Allocator.TempJob);

            for (var i = 0; i < settingsData.Length; i++)
            {
                if (settingsData[i].GoodsType == Core.Level.Goods.LevelGoods.BaconAndEggs)
                {
                    // This window targets the building entity as well as its position. It is also
                    // the only tutorial step in these classes that sets IgnoreButton.
                    TutorialWindow.Instance.Show(new TutorialDescription
                    {
                        Text = "tutorial_level7_1",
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

            // Disposal runs whether or not a match broke the loop, so each call frees what it
            // allocated even while the step remains open.
            settingsData.Dispose();
            entities.Dispose();
        }
    }
}
