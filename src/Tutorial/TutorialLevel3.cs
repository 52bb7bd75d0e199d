/*
 * Walks the player through three ordered steps on the level whose selected-level value is 2, once
 * the level has started. Step 0 shows a dialog with no arrow on the first started frame. Step 1
 * points at the primary button of the producer building in slot 6. Step 2 waits until a producer
 * building is in its working state and then points at it. Start removes the component on other
 * levels and builds the working-building query that step 2 polls. Each step is gated by the
 * previous one through IsStepComplete.
 */
using System.Linq;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel3 : TutorialStep
    {
        [Inject] private LevelState _levelState;
        
        private EntityManager _entityManager;
        
        protected override TutorialSteps CurrentStep => TutorialSteps.Level3;

        /// <summary>
        /// This query matches producer buildings that have ProducerBuildingWorkStateData and no
        /// EasingProgressData, so it stays empty until one of them is working.
        /// </summary>
        private EntityQuery _buildingQuery;
        
        private void Start()
        {
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 2)
            {
                Destroy(this);
                return;
            }
            
            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            _buildingQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<ProducerBuildingSettingsData>(),
                ComponentType.ReadOnly<ProducerBuildingWorkStateData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
        }
        
        private void Update()
        {
            if (!_levelState.Started)
                return;
            
            // There is no entity check here, because the dialog has no target in the scene.
            if (!IsStepComplete(0))
            {
                ShowDialog();
            }
            
            if (IsStepComplete(0) && !IsStepComplete(1))
            {
                ShowStep1();
            }

            // The count check is what lets ShowStep2 read index 0 of its arrays.
            if (IsStepComplete(1) && !IsStepComplete(2) && _buildingQuery.CalculateEntityCount() > 0)
            {
                ShowStep2();
            }
        }
        
        private void ShowDialog()
        {
            if (IsStepComplete(0))
                return;

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level3_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0.6f
            });
            
            CompleteStep(0);
        }

        private void ShowStep1()
        {
            if (IsStepComplete(1))
                return;

            // First throws InvalidOperationException when nothing matches. This step therefore
            // relies on the slot 6 primary button existing in the scene by the time step 0 is
            // complete.
            var productionStartButton = Object.FindObjectsOfType<ProducerBuildingButton>().First(p =>
                p.LevelBuildingSlot == Core.Level.Buildings.LevelBuildingSlot.BuildingSlot6 &&
                p.Type == ProducerBuildingButtonType.Primary
            );

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_1",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = productionStartButton.GetComponent<UnityEngine.UI.Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0.5f
            });
            
            CompleteStep(1);
        }
        
        private void ShowStep2()
        {
            if (IsStepComplete(2))
                return;

            // transforms is a managed array and needs no dispose. entities is a TempJob
            // NativeArray, disposed before the step is marked complete.
            var transforms = _buildingQuery.ToComponentArray<Transform>();
       
            var entities = _buildingQuery.ToEntityArray(Unity.Collections.Allocator.TempJob);

            // With several working buildings, the one targeted is whichever entity the query
            // returns first. All six windows below use that same entity and position.
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_2",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.5f
            });
            
            // Five more calls follow, each repeating the "tutorial_level3_3" text with a 0.1 delay
            // against the same building. They come after the first call, which has its own text
            // and a 0.5 delay.
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_3",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.1f
            });
            
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_3",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.1f
            });
            
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_3",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.1f
            });
            
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_3",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.1f
            });
            
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level3_3",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.1f
            });

            entities.Dispose();
            CompleteStep(2);
        }
    }
}
