/*
 * On the level whose selected-level value is 4, points at the upgrade button of the producer
 * building in slot 6 and then at a producing animal, once the level has started. Start removes the
 * component on other levels and builds two queries: one over producer buildings in their idle
 * state and one over entities with producing-animal settings. Step 0 waits for an idle building
 * and for the upgrade button to be shown and clickable. Step 1 waits for step 0 and for any
 * matching animal.
 */
using System.Linq;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel5 : TutorialStep
    {
        [Inject] private LevelState _levelState;

        private EntityManager _entityManager;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level5;

        private EntityQuery _buildingQuery;
        
        private EntityQuery _levelPigQuery;

        private void Start()
        {
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 4)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // This query matches any entity with ProducingAnimalSettingsData and checks no animal
            // kind, so step 1 targets whichever producing animal the query returns first.
            _levelPigQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<ProducingAnimalSettingsData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
            // Buildings match only while they carry ProducerBuildingIdleStateData and no
            // EasingProgressData.
            _buildingQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<ProducerBuildingSettingsData>(),
                ComponentType.ReadOnly<ProducerBuildingIdleStateData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
        }

        private void Update()
        {
            if (!_levelState.Started)
                return;

            // Step 0 may be attempted on many frames, because ShowStep1 returns without completing
            // until the button is ready.
            if (!IsStepComplete(0) && _buildingQuery.CalculateEntityCount() > 0)
            {
                ShowStep1();
            }
            
            if (IsStepComplete(0) && !IsStepComplete(1) && _levelPigQuery.CalculateEntityCount() > 0)
            {
                ShowPig();
            }
        }
        
        private void ShowStep1()
        {
            if (IsStepComplete(0))
                return;

            // FirstOrDefault returns null when no shown upgrade button sits in slot 6. The next
            // check turns that into a retry on a later frame instead of an exception.
            var productionUpgradeButton = Object.FindObjectsOfType<ProducerBuildingButton>().FirstOrDefault(p => 
                p.LevelBuildingSlot == Core.Level.Buildings.LevelBuildingSlot.BuildingSlot6 &&
                p.Type == ProducerBuildingButtonType.Upgrade && p.Shown
            );

            // A button that is shown but not interactable also defers the step, so the arrow only
            // appears over a button that can be pressed.
            if (productionUpgradeButton == null || !productionUpgradeButton.Shown || !productionUpgradeButton.Button.interactable)
                return;
            
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level5_1",
                ArrowType = ArrowType.Up,                  
                Offset = Vector3.zero,
                TutorialButtonImage = productionUpgradeButton.GetComponent<UnityEngine.UI.Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0.5f
            });
            
            CompleteStep(0);
        }
        
        private void ShowPig()
        {
            if (IsStepComplete(1))
                return;

            // Update's count check guarantees index 0 exists here.
            var transforms = _levelPigQuery.ToComponentArray<Transform>();

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level5_2",
                ArrowType = ArrowType.Down,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = transforms[0].position,
                Delay = 1.2f
            });
            
            CompleteStep(1);
        }
    }
}
