/*
 * Runs a level tutorial only when the selected level index is 8. Start builds one ECS query over
 * producing animals that have a Transform and no EasingProgressData. Once the level has started
 * and at least one such animal exists, Update prompts at BuildingSlot6's Secondary button. In the
 * next step it points at the first animal whose ProducedGoods is Milk. Step 1 is completed only
 * when a milk producer is found, so the search repeats every frame until one appears.
 */
using System.Linq;
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using Unity.Collections;
using Unity.Entities;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel9 : TutorialStep
    {
        [Inject]
        private LevelState _levelState;


        private EntityManager _entityManager;
        /// <summary>
        /// Shared by both steps. Its count gates each prompt, and ShowCow reads its component data
        /// and Transforms.
        /// </summary>
        private EntityQuery _levelCowQuery;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level9;


        private void Start()
        {
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 8)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;

            _levelCowQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<UnityEngine.Transform>(), 
                ComponentType.ReadOnly<ProducingAnimalSettingsData>(),
                ComponentType.Exclude<EasingProgressData>());
        }

        private void Update()
        {
            if (_levelState.Started == false)
                return;

            if (IsStepComplete(0) == false && _levelCowQuery.CalculateEntityCount() > 0)
                ShowStep1();

            // Uses the same count condition as step 0. If CompleteStep(0) has already marked the
            // step, ShowCow can run in the same Update call.
            if (IsStepComplete(0) && IsStepComplete(1) == false && _levelCowQuery.CalculateEntityCount() > 0)
                ShowCow();
        }

        private void ShowStep1()
        {
            if (IsStepComplete(0))
                return;

            // Unlike FirstOrDefault, First throws if no active button matches BuildingSlot6
            // Secondary.
            ProducerBuildingButton producerBuildingButton = FindObjectsOfType<ProducerBuildingButton>()
                .First(p => p.LevelBuildingSlot == Core.Level.Buildings.LevelBuildingSlot.BuildingSlot6 && p.Type == ProducerBuildingButtonType.Secondary);

            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_level9_1",
                ArrowType = ArrowType.Up,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = producerBuildingButton.GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                IgnoreButton = true,
                Delay = 0.5f,
            });

            CompleteStep(0);
        }

        private void ShowCow()
        {
            if (IsStepComplete(1))
                return;

            // The data array is TempJob native memory and is freed after the loop. Index i is used
            // for both this array and transforms.
            NativeArray<ProducingAnimalSettingsData> cowsArray = _levelCowQuery.ToComponentDataArray<ProducingAnimalSettingsData>(Unity.Collections.Allocator.TempJob);
            UnityEngine.Transform[] transforms = _levelCowQuery.ToComponentArray<UnityEngine.Transform>();

            for (int i = 0; i < cowsArray.Length; i++)
            {
                // Example: with goods [other, Milk, Milk], i = 1 matches, so
                // transforms[1].position is used and break keeps the later Milk animal from adding
                // a second prompt.
                if (cowsArray[i].ProducedGoods == LevelGoods.Milk)
                {
                    TutorialWindow.Instance.Show(new TutorialDescription()
                    {
                        Text = "tutorial_level9_2",
                        ArrowType = ArrowType.Down,
                        Offset = UnityEngine.Vector3.zero,
                        TutorialButtonImage = null,
                        TutorialEntity = Entity.Null,
                        TutorialEntityPosition = transforms[i].position,
                        Delay = 1.2f,
                    });
                    CompleteStep(1);
                    break;
                }
            }

            // This runs after a break and after a full loop with no Milk producer, so every call
            // frees the allocation.
            cowsArray.Dispose();
        }
    }
}
