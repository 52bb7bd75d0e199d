/*
 * Walks the player through one level's tutorial prompts. Start removes the component unless the
 * selected level index is 7; otherwise it builds two ECS queries and caches the plane delivery
 * window. Once the level has started, Update moves through the prompts in order: the BuildingSlot5
 * producer button once a producer building without EasingProgressData exists, then an idle plane
 * once one exists, then a goods slot and an order button once the delivery window is shown. Each
 * Show method first checks the same step index it later passes to CompleteStep. Update's chained
 * IsStepComplete checks make each earlier step a precondition for the next.
 */
using System.Linq;
using FarmFrenzy.Common.Animation.Easing;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.LevelUI.Delivery.Plane;
using FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons;
using Unity.Collections;
using Unity.Entities;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel8 : TutorialStep
    {
        /// <summary>
        /// Zenject fills this field. Update reads only its Started flag, so nothing is prompted
        /// before the level begins.
        /// </summary>
        [Inject]
        private LevelState _levelState;


        private EntityManager _entityManager;
        /// <summary>
        /// Counts producer buildings that have a Transform. An entity that still has
        /// EasingProgressData is left out until that component is gone.
        /// </summary>
        private EntityQuery _buildingQuery;
        /// <summary>
        /// Holds idle planes only. ShowPlane reads element 0 of both the Transform array and the
        /// entity array built from it.
        /// </summary>
        private EntityQuery _planeQuery;
        /// <summary>
        /// Resources.FindObjectsOfTypeAll also returns inactive objects, so this finds the window
        /// while it is hidden. Index 0 throws if no window exists at all.
        /// </summary>
        private PlaneDeliveryWindow _planeDeliveryWindow;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level8;


        private void Start()
        {
            // Any selected level other than 7 removes this component and skips all the setup
            // below.
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 7)
            {
                Destroy(this);
                return;
            }

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;

            _buildingQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<UnityEngine.Transform>(), 
                ComponentType.ReadOnly<Level.Buildings.ProducerBuilding.ProducerBuildingSettingsData>(),
                ComponentType.Exclude<EasingProgressData>());

            _planeQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<UnityEngine.Transform>(), 
                ComponentType.ReadOnly<PlaneIdleStateData>());

            _planeDeliveryWindow = UnityEngine.Resources.FindObjectsOfTypeAll<PlaneDeliveryWindow>()[0];
        }

        private void Update()
        {
            if (_levelState.Started == false)
                return;

            // The query is counted every frame until step 0 is done. The first frame with at least
            // one matching building triggers the prompt.
            if (IsStepComplete(0) == false && _buildingQuery.CalculateEntityCount() > 0)
                ShowStep1();

            // A count above zero guarantees that ShowPlane's index 0 reads have an element. Step 0
            // must already be done.
            if (IsStepComplete(0) && IsStepComplete(1) == false && _planeQuery.CalculateEntityCount() > 0)
                ShowPlane();

            // This branch is gated on step 1 done and step 2 open. The two calls inside guard
            // themselves with their own indices, 3 and 4.
            if (IsStepComplete(1) && IsStepComplete(2) == false && _planeDeliveryWindow.Shown)
            {
                ShowPlaneShop();
                ShowOK();
            }
        }

        private void ShowStep1()
        {
            if (IsStepComplete(0))
                return;

            // FindObjectsOfType sees only active buttons. From those it takes the Primary button
            // of BuildingSlot5.
            ProducerBuildingButton producerBuildingButton = FindObjectsOfType<ProducerBuildingButton>()
                .FirstOrDefault(p => p.LevelBuildingSlot == LevelBuildingSlot.BuildingSlot5 && p.Type == ProducerBuildingButtonType.Primary);

            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_level8_1",
                ArrowType = ArrowType.Up,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = producerBuildingButton.GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                Delay = 1.0f,
            });

            CompleteStep(0);
        }

        private void ShowPlane()
        {
            if (IsStepComplete(1))
                return;

            UnityEngine.Transform[] transforms = _planeQuery.ToComponentArray<UnityEngine.Transform>();
            // The TempJob native allocation must be released by hand. Dispose below frees it once
            // entityArray[0] has been copied into the description, which works because Entity is a
            // struct.
            NativeArray<Entity> entityArray = _planeQuery.ToEntityArray(Unity.Collections.Allocator.TempJob);

            // Points a downward arrow at the first idle plane, with Offset raising it 10 units on
            // y.
            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_level8_2",
                ArrowType = ArrowType.Down,
                Offset = UnityEngine.Vector3.up * 10f,
                TutorialButtonImage = null,
                TutorialEntity = entityArray[0],
                TutorialEntityPosition = transforms[0].position,
                Delay = 2.0f,
            });

            entityArray.Dispose();

            CompleteStep(1);
        }

        private void ShowPlaneShop()
        {
            if (IsStepComplete(3))
                return;

            // Takes the active goods slot for Cream and highlights its first order button. Offset
            // moves the arrow 60 units down.
            PlaneGoodsSlot planeGoodsSlot = FindObjectsOfType<PlaneGoodsSlot>().FirstOrDefault(c => c.GoodsType == Core.Level.WarehouseBox.LevelWarehouseBox.Cream);

            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_level8_3",
                ArrowType = ArrowType.Up,
                Offset = UnityEngine.Vector3.up * -60f,
                TutorialButtonImage = planeGoodsSlot.OrderButtons[0].GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                Delay = 0f,
            });

            CompleteStep(3);
        }

        private void ShowOK()
        {
            if (IsStepComplete(4))
                return;

            // Looks the window up again with FindObjectOfType, which sees only active objects,
            // rather than reading the cached _planeDeliveryWindow.
            PlaneDeliveryWindow planeDeliveryWindow = FindObjectOfType<PlaneDeliveryWindow>();

            TutorialWindow.Instance.Show(new TutorialDescription()
            {
                Text = "tutorial_level8_3",
                ArrowType = ArrowType.Up,
                Offset = UnityEngine.Vector3.zero,
                TutorialButtonImage = planeDeliveryWindow.OrderButton.GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = UnityEngine.Vector3.zero,
                Delay = 0f,
            });

            CompleteStep(4);
        }
    }
}
