/*
 * Shows a building slot's help widget while an idle, unbroken producer building stands in that
 * slot. The widget gives the grade, the product icon and one icon per needed input good.
 * Conversion ties the widget to its slot and builds a query over warehouse boxes. The system shows
 * the widget on first sight of the building and calls ShowNeeds when the building carries a
 * ShowHelp tag. It hides the widget once no such building remains. ShowNeeds colours each need
 * icon by whether any warehouse box holds that good.
 */
using System.Collections;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.UI;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding
{
    public class ProducerBuildingHelpUi : GameUiElement, IConvertGameObjectToEntity
    {
        [Inject] private LevelBuildingsState _levelBuildingsState;
        [SerializeField] private TextMeshProUGUI _gradeLabel;
        [SerializeField] private Image _producedIcon;
        [SerializeField] private Image[] _needIcons;
        [SerializeField] private GameUiElement _needList;
        [Inject] private HelpIcons _helpIcons;

        public LevelBuildingSlot BuildingSlotIndex => _buildingSlotIndex;

        private LevelBuildingSlot _buildingSlotIndex;
        private LevelGoods[] _neededGoods;
        /// <summary>
        /// True while the widget is hidden. The system flips it so Show and Hide are each called
        /// once per change, not every frame.
        /// </summary>
        public bool Hidden;
        EntityManager _entityManager;
        private EntityQuery _warehouseBoxesQuery;
        
        public void Show(ProducerBuildingSettingsData producerBuildingSettingsData,
            DynamicBuffer<GoodsWithCount> goodsBuffer)
        {
            _producedIcon.sprite = _helpIcons.BigIcons.GetValue(producerBuildingSettingsData.GoodsType);
            // The grade enum value plus one is shown as the label.
            _gradeLabel.text = ((int)_levelBuildingsState.LevelBuildingsGrades[(int)_buildingSlotIndex] + 1)
                .ToString();
            // The needed goods are copied out of the buffer so ShowNeeds can read them later
            // without the entity.
            _neededGoods = new LevelGoods[goodsBuffer.Length];

            for (int i = 0; i < goodsBuffer.Length; i++)
            {
                _neededGoods[i] = goodsBuffer[i].GoodsType;
            }

            // Only icons for the needed goods are enabled here; their sprites are set in
            // ShowNeeds.
            for (int i = 0; i < _needIcons.Length; i++)
            {
                if (i >= _neededGoods.Length)
                {
                    _needIcons[i].gameObject.SetActive(false);
                    continue;
                }

                _needIcons[i].gameObject.SetActive(true);
            }

            Show();
            // The needs list restarts from its initial animation state on each show.
            _needList.ResetAnimation();
        }

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
            _buildingSlotIndex = GetComponentInParent<ProducerBuildingUiSlot>().BuildingSlotIndex;
            // The widget starts hidden, which lets the system's first match call Show.
            Hidden = true;
            _entityManager = dstManager;
            _needList.Hide(true);
            Hide(true);

            _warehouseBoxesQuery = _entityManager.CreateEntityQuery(
                ComponentType.ReadOnly<WarehouseBoxSettingsData>(),
                ComponentType.ReadWrite<WarehouseBoxCurrentBoxesCountData>());
        }

        public void ShowNeeds()
        {
            // The array is allocated with TempJob and disposed below once the icons are set.
            var boxes = _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.TempJob);

            for (int i = 0; i < _needIcons.Length; i++)
            {
                if (i >= _neededGoods.Length)
                    continue;

                var contains = false;

                for (int j = 0; j< boxes.Length;j++)
                {
                    // The goods types are compared as ints because they are separate enum types.
                    if ((int) boxes[j].GoodsType == (int) _neededGoods[i])
                    {
                        contains = true;
                    }
                }

                // A good with any warehouse box gets its normal small icon; otherwise it gets the
                // disabled variant.
                _needIcons[i].sprite = contains
                    ? _helpIcons.SmallIcons.GetValue(_neededGoods[i])
                    : _helpIcons.SmallIconsDisabled.GetValue(_neededGoods[i]);
            }

            boxes.Dispose();

            // The list hides one second after its show animation completes.
            _needList.Show(false, () => { StartCoroutine(DelayedHide()); });
        }

        private IEnumerator DelayedHide()
        {
            yield return new WaitForSeconds(1);
            _needList.Hide(false);
        }
    }

    /// <summary>
    /// Matches each help widget against idle, unbroken producer buildings in the same slot.
    /// </summary>
    [UpdateInGroup(typeof(UISystemGroup))]
    public class ProducerBuildingHelpUiSystem : ComponentSystem
    {
        protected override void OnUpdate()
        {
            Entities.ForEach((ProducerBuildingHelpUi producerBuildingHelpUi) =>
            {
                var buildingExists = false;

                Entities.WithNone<ProducerBuildingBroken>().WithAll<ProducerBuildingIdleStateData>().ForEach((Entity entity,
                    ref LevelBuildingSlotData slotData,
                    ref ProducerBuildingSettingsData producerBuildingSettingsData) =>
                {
                    if (slotData.Value != producerBuildingHelpUi.BuildingSlotIndex)
                        return;

                    if (producerBuildingHelpUi.Hidden)
                    {
                        producerBuildingHelpUi.Hidden = false;
                         // The first sighting of a matching building while the widget is hidden
                         // shows the widget with that building's settings and needs.
                         producerBuildingHelpUi.Show(producerBuildingSettingsData,
                             EntityManager.GetBuffer<GoodsWithCount>(entity));
                         
                    }
                    else if (EntityManager.HasComponent<ProducerBuildingShowHelp>(entity))
                    {
                        // The tag is removed through PostUpdateCommands because a structural
                        // change is not allowed inside ForEach. Each tag triggers one ShowNeeds.
                        producerBuildingHelpUi.ShowNeeds();
                        PostUpdateCommands.RemoveComponent<ProducerBuildingShowHelp>(entity);
                    }

                    buildingExists = true;
                });

                // With no idle matching building, the widget hides once and stays hidden until a
                // building is found again.
                if (buildingExists)
                    return;

                if (producerBuildingHelpUi.Hidden)
                    return;

                producerBuildingHelpUi.Hidden = true;
                producerBuildingHelpUi.Hide(false);
            });
        }
    }
}
