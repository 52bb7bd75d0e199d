/*
 * On the level whose selected-level value is 30, shows an opening dialog once the level starts and
 * then points down at a frozen animal. Start removes the component on other levels and builds a
 * query of producing animals that carry AnimalFrozenData. Update shows the dialog as step 0. After
 * that, it waits for the query to be non-empty and shows step 1 at the first match's position.
 */
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Producing;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel31 : TutorialStep
    {
        [Inject] private LevelState _levelState;

        private EntityManager _entityManager;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level31;

        private EntityQuery _levelAnimalsQuery;

        private void Start()
        {
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 30)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // An animal matches only while it has both ProducingAnimalStateData and
            // AnimalFrozenData and has no EasingProgressData.
            _levelAnimalsQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<Transform>(),
                ComponentType.ReadOnly<ProducingAnimalStateData>(),
                ComponentType.ReadOnly<AnimalFrozenData>(),
                ComponentType.Exclude<Common.Animation.Easing.EasingProgressData>()
            );
        }

        private void Update()
        {
            if (!_levelState.Started)
                return;

            // The dialog needs no target, so it fires on the first frame after the level starts.
            if (!IsStepComplete(0))
            {
                ShowDialog();
            }

            // ShowAnimal relies on this count check to read transforms[0]. Until a frozen animal
            // appears, step 1 stays open and is retried every frame.
            if (IsStepComplete(0) && !IsStepComplete(1) && _levelAnimalsQuery.CalculateEntityCount() > 0)
            {
                ShowAnimal();
            }
        }

        private void ShowDialog()
        {
            if (IsStepComplete(0))
                return;

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level31_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0.5f
            });
            
            CompleteStep(0);
        }

        private void ShowAnimal()
        {
            if (IsStepComplete(1))
                return;

            // If several animals are frozen, only the first in query order is pointed at.
            var transforms = _levelAnimalsQuery.ToComponentArray<Transform>();

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level31_1",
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
