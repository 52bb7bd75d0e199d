/*
 * On the level whose selected-level value is 3, shows an opening dialog once the level starts and
 * then points down at the dog. Start removes the component on other levels and builds a query of
 * entities with a Transform and DogStateData. Update runs step 0 right away and runs step 1 only
 * after step 0, once the query finds a dog.
 */
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Farm.Dog;
using FarmFrenzy.Level.Animals.Producing;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel4 : TutorialStep
    {
        [Inject] private LevelState _levelState;

        private EntityManager _entityManager;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level4;

        private EntityQuery _levelDogQuery;

        private void Start()
        {
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 3)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // A dog still carrying EasingProgressData is left out until that component is removed.
            _levelDogQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<DogStateData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
        }

        private void Update()
        {
            if (!_levelState.Started)
                return;

            if (!IsStepComplete(0))
            {
                ShowDialog();
            }

            if (IsStepComplete(0) && !IsStepComplete(1) && _levelDogQuery.CalculateEntityCount() > 0)
            {
                ShowStep1();
            }
        }

        private void ShowDialog()
        {
            if (IsStepComplete(0))
                return;

            // Delay is not set here, unlike every other window in these steps. This window
            // therefore uses whatever default TutorialDescription gives the field.
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level4_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
            });
            
            CompleteStep(0);
        }

        private void ShowStep1()
        {
            if (IsStepComplete(1))
                return;

            // Update's count check ensures index 0 exists. If several entities match, the first in
            // query order is used.
            var transforms = _levelDogQuery.ToComponentArray<Transform>();
            
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level4_1",
                ArrowType = ArrowType.Down,                  
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = transforms[0].position,
                Delay = 0.2f
            });
            
            CompleteStep(1);
        }
    }
}
