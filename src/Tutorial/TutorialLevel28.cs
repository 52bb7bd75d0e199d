/*
 * Points the player first at a foal and then at a horse, once the level has started, on the level
 * whose selected-level value is 27. Start removes the component on any other level. Otherwise it
 * builds one query over animal entities that have a Transform and producing-animal settings. Each
 * frame Update polls that query. Step 0 waits for a foal, and step 1 waits for a horse only after
 * step 0 is done; each shows one tutorial window anchored at that animal's position.
 */
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel28 : TutorialStep
    {
        /// <summary>
        /// Update does nothing until this state reports Started, so no step can fire before the
        /// level begins.
        /// </summary>
        [Inject] private LevelState _levelState;
        
        private EntityManager _entityManager;
        
        protected override TutorialSteps CurrentStep => TutorialSteps.Level28;

        private Camera _camera;
        private EntityQuery _levelHorseQuery;
        
        private void Start()
        {
            // Destroy(this) removes only this component, and the early return leaves the entity
            // manager and query unset on other levels.
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 27)
            {
                Destroy(this);
                return;
            }
            
            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Entities that still carry EasingProgressData are left out, so an animal is matched
            // only once that component is gone from it.
            _levelHorseQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<AnimalProducingAnimalSettingsData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
        }
        
        private void Update()
        {
            if (!_levelState.Started)
                return;
            
            // A non-empty query does not mean a foal is present. ShowFoal scans for one and leaves
            // step 0 open if none is found, so the scan repeats on the next frame.
            if (!IsStepComplete(0) && _levelHorseQuery.CalculateEntityCount() > 0)
            {
                ShowFoal();
            }
            
            // The horse step is reachable only after the foal step, so a horse alone on the field
            // shows nothing until a foal has been pointed at.
            if (IsStepComplete(0) && !IsStepComplete(1) && _levelHorseQuery.CalculateEntityCount() > 0)
            {
                ShowHorse();
            }
        }
        
        private void ShowFoal()
        {
            if (IsStepComplete(0))
                return;

            // Both arrays are read from the same query with no change between them, so index i
            // names the same entity in each. Only the TempJob array needs disposing, which happens
            // after the loop.
            var transforms = _levelHorseQuery.ToComponentArray<Transform>();

            var animalsData = _levelHorseQuery.ToComponentDataArray<AnimalProducingAnimalSettingsData>(Unity.Collections.Allocator.TempJob);
            for (var i = 0; i < animalsData.Length; i++)
            {
                if (animalsData[i].Animal == LevelAnimal.Foal)
                {
                    TutorialWindow.Instance.Show(new TutorialDescription
                    {
                        Text = "tutorial_level28_1",
                        ArrowType = ArrowType.Down,                  
                        Offset = Vector3.zero,
                        TutorialButtonImage = null,
                        TutorialEntity = Entity.Null,
                        TutorialEntityPosition = transforms[i].position,
                        Delay = 1.2f
                    });
                    CompleteStep(0);
                    // Breaking at the first match means that with several foals only the first in
                    // query order gets the arrow.
                    break;
                }
            }
            
            animalsData.Dispose();
        }
        
        private void ShowHorse()
        {
            if (IsStepComplete(1))
                return;

            var transforms = _levelHorseQuery.ToComponentArray<Transform>();

            // This is the same scan as ShowFoal, but it matches LevelAnimal.Horse and closes step
            // 1.
            var animalsData = _levelHorseQuery.ToComponentDataArray<AnimalProducingAnimalSettingsData>(Unity.Collections.Allocator.TempJob);
            for (var i = 0; i < animalsData.Length; i++)
            {
                if (animalsData[i].Animal == LevelAnimal.Horse)
                {
                    TutorialWindow.Instance.Show(new TutorialDescription
                    {
                        Text = "tutorial_level28_2",
                        ArrowType = ArrowType.Down,                  
                        Offset = Vector3.zero,
                        TutorialButtonImage = null,
                        TutorialEntity = Entity.Null,
                        TutorialEntityPosition = transforms[i].position,
                        Delay = 1.2f
                    });
                    CompleteStep(1);
                    break;
                }
            }
            
            animalsData.Dispose();
        }
    }
}
