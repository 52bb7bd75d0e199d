/*
 * Runs the level 2 tutorial as four chained steps checked each frame once the level has started.
 * Step 0 is an opening dialog. Step 1 is a hint on a bear once one exists. Step 2 is a hint on the
 * car once a warehouse box and an idle car both exist. Step 3 shows hints on the bear sell slot
 * and the order button while the car delivery window is shown. Each step waits on the one before
 * it and is recorded with CompleteStep. Start finds the delivery window and builds the queries the
 * show methods read.
 */
using System.Linq;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Animals.Wild.Bear;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.LevelUI.Delivery.Car;
using UnityEngine;
using Unity.Collections;
using Unity.Entities;
using UnityEngine.UI;
using Zenject;
using EntityQuery = Unity.Entities.EntityQuery;

namespace FarmFrenzy.Tutorial
{
    public class TutorialLevel2 : TutorialStep
    {
        [Inject]
        private LevelState _levelState;

        private EntityManager _entityManager;
        private EntityQuery _bearQuery;
        private EntityQuery _bearCagedQuery;
        private EntityQuery _warehouseBoxesQuery;
        private EntityQuery _carQuery;
        private CarDeliveryWindow _carDeliveryWindow;

        protected override TutorialSteps CurrentStep => TutorialSteps.Level2;

        private void Start()
        {
            // Only a selected level index of 1 keeps this component; any other value destroys it
            // before the window lookup and queries.
            if (ProfileProvider.ActiveProfile.ProfileLevels.SelectedLevel != 1)
            {
                Destroy(this);
                return;
            }

            // Resources.FindObjectsOfTypeAll also returns inactive objects, so the window is found
            // even while it is hidden. The first result is kept, and its Shown flag gates step 3.
            _carDeliveryWindow = Resources.FindObjectsOfTypeAll<CarDeliveryWindow>()[0];

            _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
            // Matches only bear entities that have both a Transform and BearWalkStateData.
            _bearQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<Transform>(), ComponentType.ReadOnly<BearWalkStateData>());
            // Warehouse boxes count only while they lack WarehouseBoxTranslationData.
            _warehouseBoxesQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<WarehouseBoxSettingsData>(), ComponentType.ReadWrite<WarehouseBoxCurrentBoxesCountData>(), ComponentType.Exclude<WarehouseBoxTranslationData>());
            // Only a car entity carrying CarIdleStateData matches this query.
            _carQuery = _entityManager.CreateEntityQuery(ComponentType.ReadOnly<Transform>(), ComponentType.ReadOnly<CarIdleStateData>());
        }

        private void Update()
        {
            if (!_levelState.Started) return;

            if (!IsStepComplete(0)) ShowDialog();

            // The count check guarantees ShowBear has at least one bear to index.
            if (IsStepComplete(0) && !IsStepComplete(1) && _bearQuery.CalculateEntityCount() > 0)
            {
                ShowBear();
            }

            // The car hint needs step 1 done, at least one box without translation data, and at
            // least one idle car.
            if (IsStepComplete(1) && !IsStepComplete(2) && _warehouseBoxesQuery.CalculateEntityCount() > 0 && _carQuery.CalculateEntityCount() > 0)
            {
                ShowCar();
            }

            // Step 3 is gated on the window found in Start reporting Shown.
            if (IsStepComplete(2) && !IsStepComplete(3) && _carDeliveryWindow.Shown)
            {
                ShowSell();
            }
        }

        private void ShowDialog()
        {
            if (IsStepComplete(0)) return;

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "dialog_level2_1",
                ArrowType = ArrowType.None,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero
            });
            
            CompleteStep(0);
        }

        private void ShowBear()
        {
            if (IsStepComplete(1)) return;

            // Takes the first bear from the query; the Transform array is managed, and only the
            // entity array needs disposal.
            Transform[] bearTransforms = _bearQuery.ToComponentArray<Transform>();
            NativeArray<Entity> entities = _bearQuery.ToEntityArray(Allocator.Persistent);

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level2_1",
                ArrowType = ArrowType.Down,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = bearTransforms[0].position
            });

            entities.Dispose();

            CompleteStep(1);
        }
        
        private void ShowCar()
        {
            if (IsStepComplete(2)) return;
            
            Transform[] carTransforms = _carQuery.ToComponentArray<Transform>();
            NativeArray<Entity> entities = _carQuery.ToEntityArray(Allocator.Persistent);

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level2_2",
                ArrowType = ArrowType.Down,
                Offset = Vector3.zero,
                TutorialButtonImage = null,
                TutorialEntity = entities[0],
                TutorialEntityPosition = carTransforms[0].position,
                Delay = .5f,
                Right = true
            });
            CompleteStep(2);

            entities.Dispose();
        }

        private void ShowSell()
        {
            if (IsStepComplete(3)) return;

            // Searches the active CarSellSlot objects for the one whose goods type is Bear.
            // Without it, the method returns before completing step 3, so Update retries while the
            // window stays shown.
            CarSellSlot carSellSlot = Object.FindObjectsOfType<CarSellSlot>().FirstOrDefault(c => c.WarehouseBoxSettings.GoodsType == LevelWarehouseBox.Bear);
            if (carSellSlot == null) return;

            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level2_2",
                ArrowType = ArrowType.Up,
                Offset = Vector3.zero,
                TutorialButtonImage = carSellSlot.SellBear.GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0,
                Right = true
            });

            // The second hint targets the order button of the first active CarDeliveryWindow. Both
            // hints reuse the same text key with Delay 0 and Right set.
            CarDeliveryWindow carDeliveryWindow = Object.FindObjectOfType<CarDeliveryWindow>();
            TutorialWindow.Instance.Show(new TutorialDescription
            {
                Text = "tutorial_level2_2",
                ArrowType = ArrowType.Up,
                Offset = Vector3.zero,
                TutorialButtonImage = carDeliveryWindow.OrderButton.GetComponent<Image>(),
                TutorialEntity = Entity.Null,
                TutorialEntityPosition = Vector3.zero,
                Delay = 0,
                Right = true
            });

            CompleteStep(3);
        }
    }
}
