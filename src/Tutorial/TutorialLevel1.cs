/*
 * Runs the first level's tutorial as numbered steps checked every frame once the level has
 * started. Each step shows hints through TutorialWindow and is then recorded with CompleteStep, so
 * its guard skips it afterwards. The steps follow a fixed chain: an opening dialog (0), grass
 * field hints (1–5), duck-buying hints (6–8), the water pump (9) and the goals panel (11). Each
 * waits on the group before it, while the goods hint (10) waits only for a matching goods entity
 * to exist. The entity queries built in Start are shared by the show methods.
 */
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.GrassField;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.Level.Common;
using FarmFrenzy.Level.Goods;
using FarmFrenzy.LevelUI.AnimalsPanel;
using FarmFrenzy.LevelUI.Goals;
using UnityEngine;
using Unity.Collections;
using Unity.Entities;
using Unity.Transforms;
using UnityEngine.UI;
using Zenject;
using EntityQuery = Unity.Entities.EntityQuery;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel1 : TutorialStep
    {
        /// <summary>
        /// Update reads Started every frame, and no step is shown until it is true.
        /// </summary>
        [Inject]
        private LevelState _levelState;

        private EntityQuery _levelWaterpumpQuery;
        private EntityManager _entityManager;
        private EntityQuery _eggQuery;
        private EntityQuery _grassFieldQuery;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level1;

        private void Start()
        {
            // Only a selected level index of 0 keeps this component; any other value destroys it
            // before the entity manager and queries are set up.
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 0)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;

            // Grass fields are fetched together with their NonUniformScale so that ShowGrassStep
            // can choose one by its x scale.
            _grassFieldQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<GrassFieldData>(), ComponentType.ReadOnly<NonUniformScale>());
            // Pairs the pump's Transform with its settings data so that the pump's world position
            // can be read for the hint.
            _levelWaterpumpQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<Transform>(), ComponentType.ReadOnly<WaterPumpSettingsData>());
            // Matches any goods entity that has a Transform but leaves out those carrying
            // EasingProgressData; ShowEgg points at the first match.
            _eggQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<Transform>(), ComponentType.ReadOnly<GoodsTypeData>(), ComponentType.Exclude<EasingProgressData>());
        }

        private void Update()
        {
            if (!_levelState.Started) return;

            // Step 0 runs on the first started frame, and the checks below run in that same frame,
            // so the grass step can begin immediately after it.
            if (!IsStepComplete(0)) ShowDialog();

            // Grass hints wait until at least one grass field entity exists.
            if (IsStepComplete(0) && !IsStepComplete(1) && _grassFieldQuery.CalculateEntityCount() > 0)
            {
                // Each call shows the grass hint and completes its own step number. All five run
                // in one frame, and the guard inside each call keeps them from repeating.
                ShowGrassStep(1);
                ShowGrassStep(2);
                ShowGrassStep(3);
                ShowGrassStep(4);
                ShowGrassStep(5);
            }

            // Duck hints start only after step 5, which is the last of the grass group.
            if (IsStepComplete(5) && !IsStepComplete(6))
            {
                ShowBuyDucksStep(6);
                ShowBuyDucksStep(7);
                ShowBuyDucksStep(8);
            }

            if (IsStepComplete(8) && !IsStepComplete(9)) ShowWaterpump();
            // Gated only on its own step, so this hint can appear before the duck or pump steps
            // whenever a matching goods entity exists.
            if (!IsStepComplete(10)) ShowEgg();
            // The goals hint waits for step 10, so it never appears before the goods hint.
            if (IsStepComplete(10) && !IsStepComplete(11)) ShowGoals();
        }
        
        private void ShowDialog()
        {
            if (IsStepComplete(0)) return;
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level1_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = .5f
            });
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level1_2",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = .5f
            });
            // Completing step 0 in the same call that passes both dialogs is what opens the grass
            // step in Update.
            CompleteStep(0);
        }

        private void ShowGrassStep(int step)
        {
            if (IsStepComplete(step)) return;

            // Both arrays are allocated with Persistent and must be disposed by hand; they are
            // released after the window call.
            NativeArray<Entity> entities = _grassFieldQuery.ToEntityArray(Allocator.Persistent);
            NativeArray<NonUniformScale> nonUniformScales = _grassFieldQuery.ToComponentDataArray<NonUniformScale>(Allocator.Persistent);

            Entity entity = Entity.Null;
            // Picks the first field whose x scale is at least 60. For example, scales 40 and 75
            // select the second field. If no field reaches 60, entity stays Entity.Null.
            for (int i = 0; i < entities.Length; i++)
            {
                float scale = nonUniformScales[i].Value.x;
                if (scale < 60f)
                {
                    continue;
                }

                entity = entities[i];
                break;
            }

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level1_1",
                ArrowType = ArrowType.Down,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entity,
                TutorialEntityPosition = FieldUtils.GetRandomFieldPoint(),
                Delay = .5f
            });

            nonUniformScales.Dispose();
            entities.Dispose();

            CompleteStep(step);
        }

        private void ShowBuyDucksStep(int step)
        {
            if (IsStepComplete(step)) return;

            // Scans every BuyAnimalButton in the scene. Each button set to Duck gets a hint on its
            // Image, offset 20 units down and 20 units right; a step of 6 gives a delay of 0.5.
            BuyAnimalButton[] buyAnimalButtons = Object.FindObjectsOfType<BuyAnimalButton>();
            foreach (var buyAnimalButton in buyAnimalButtons)
            {
                if (buyAnimalButton.Animal != LevelAnimal.Duck) continue;
                TutorialWindow.Instance.Show(new TutorialDescription
                {
                    Text = "tutorial_level1_2",
                    ArrowType = ArrowType.Up,
                    Offset = Vector3.down * 20 + Vector3.right * 20,
                    TutorialButtonImage = buyAnimalButton.GetComponent<Image>(),
                    TutorialEntity = Entity.Null,
                    TutorialEntityPosition = Vector3.zero,
                    Delay = step == 0 ? 1 : .5f
                });

            }
            // The step completes even when no duck button is found, so the chain still moves on.
            CompleteStep(step);
        }

        private void ShowWaterpump()
        {
            if (IsStepComplete(9)) return;

            // Uses the first entity and Transform from the pump query. The Transform array is
            // managed and needs no disposal, unlike the entity array.
            Transform[] waterpumpTransforms = _levelWaterpumpQuery.ToComponentArray<Transform>();
            NativeArray<Entity> entities = _levelWaterpumpQuery.ToEntityArray(Allocator.Persistent);

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level1_3",
                ArrowType = ArrowType.Up,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = waterpumpTransforms[0].position,
                Delay = 1
            });

            entities.Dispose();

            CompleteStep(9);
        }

        private void ShowEgg()
        {
            if (IsStepComplete(10)) return;
            // Returns without completing step 10 while no goods entity matches, so Update retries
            // every frame.
            if (_eggQuery.CalculateEntityCount() == 0) return;

            Transform[] eggTransforms = _eggQuery.ToComponentArray<Transform>();
            NativeArray<Entity> entities = _eggQuery.ToEntityArray(Allocator.Persistent);

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level1_4",
                ArrowType = ArrowType.Down,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = eggTransforms[0].position
            });

            entities.Dispose();

            CompleteStep(10);
        }
        
        private void ShowGoals()
        {
            if (IsStepComplete(11)) return;

            // The goals hint targets the Image on the LevelGoalUi object and sets IgnoreButton.
            var levelGoalUi = Object.FindObjectOfType<LevelGoalUi>();
            Transform goalPanel = levelGoalUi.transform;

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level1_5",
                ArrowType = ArrowType.Down,
                Offset = Vector3.zero,
                TutorialButtonImage = goalPanel.GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                IgnoreButton = true,
                Delay = 1
            });

            CompleteStep(11);
        }
    }
}
