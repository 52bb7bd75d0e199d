/*
 * Builds and runs the truck sale window, where the player loads warehouse goods and live animals
 * into a limited number of truck slots and sends the truck off for money. Show reads current stock
 * from ECS queries, gives each goods type or animal type a CarSellSlot on paged panels, and sets
 * up as many truck slots as the car's capacity. Sell slot buttons call back into SellItem, which
 * fills truck slots. UpdateUI then recomputes income and which sell buttons stay usable. MakeSell
 * deducts the loaded amounts from warehouse boxes and animal entities, starts the car ride
 * carrying the income, and hides the window.
 */
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.WarehouseBox;
using System;
using System.Collections.Generic;
using FarmFrenzy.Common;
using FarmFrenzy.Level.Animals;
using FarmFrenzy.Level.Animals.Producing;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.Warehouse;
using ModestTree;
using TMPro;
using Unity.Collections;
using Unity.Entities;
using Unity.Mathematics;
using Unity.Transforms;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using FarmFrenzy.UI;

namespace FarmFrenzy.LevelUI.Delivery.Car
{
    public class CarDeliveryWindow : GameWindow
    {
        #region Инъекции

        [Inject] private LevelAnimalsPrices _levelAnimalsPrices;
        [Inject] private LevelWarehouseBoxesPrices _levelWarehouseBoxesPrices;

        #endregion

        #region Поля

        [SerializeField] private GameObject[] _sellSlotsPages;
        [SerializeField] private CarSellSlot[] _sellSlots;
        [SerializeField] private CarDeliverySlot[] _carSlots;

        [SerializeField] private TextMeshProUGUI _incomeLabel;
        [SerializeField] private Button _orderButton;

        [SerializeField] private Button _nextPageButton;
        [SerializeField] private Button _prevPageButton;

        /// <summary>
        /// Maps each goods type to the sell slot that collects its stock count; rebuilt on every
        /// Show.
        /// </summary>
        private Dictionary<LevelWarehouseBox, CarSellSlot> _filledGoodsSlots;
        /// <summary>
        /// Maps each animal type to its sell slot; each animal entity adds one to that slot's
        /// count.
        /// </summary>
        private Dictionary<LevelAnimal, CarSellSlot> _filledAnimalsSlots;

        private EntityManager _entityManager;
        /// <summary>
        /// Matches the single car entity; read as a singleton, so exactly one entity with
        /// CarSettingsData must exist.
        /// </summary>
        private EntityQuery _carQuery;


        private EntityQuery _animalsQuery;
        private EntityQuery _warehouseBoxesQuery;


        /// <summary>
        /// Index into _sellSlotsPages of the page holding the last filled sell slot; paging stops
        /// there.
        /// </summary>
        private int _maxPage;
        private int _selectedPage;

        /// <summary>
        /// Total sell price of everything loaded in the truck, recomputed by UpdateUI and handed to
        /// the car entity in MakeSell.
        /// </summary>
        private int _sellMoney;

        public Button OrderButton => _orderButton;

        private void Awake()
        {
            _filledGoodsSlots = new();
            _filledAnimalsSlots = new();
        }

        public override void Show()
        {
            base.Show();

            _sellMoney = 0;
            // Queries are created once, on the first Show, and reused by later calls and by
            // MakeSell.
            if (_entityManager == null)
            {
                _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;

                _warehouseBoxesQuery = _entityManager.CreateEntityQuery(
                    ComponentType.ReadOnly<WarehouseBoxSettingsData>(),
                    ComponentType.ReadWrite<WarehouseBoxCurrentBoxesCountData>());
                _carQuery = _entityManager.CreateEntityQuery(
                    ComponentType.ReadOnly<CarSettingsData>());

                _animalsQuery = _entityManager.CreateEntityQuery(
                    ComponentType.ReadOnly<ProducingAnimalSettingsData>(),
                    ComponentType.ReadOnly<LevelAnimalTypeData>());
            }

            // Slot assignments are rebuilt from scratch each time the window opens, so stock
            // changes since the last opening are picked up.
            _filledGoodsSlots.Clear();
            _filledAnimalsSlots.Clear();
            var warehouseBoxesSettings =
                _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.TempJob);
            var warehouseBoxes =
                _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxCurrentBoxesCountData>(Allocator.TempJob);


            var selectedGoodsCount = 0;

            //Заполняем слоты медведями
            foreach (var item in _sellSlots)
            {
                item.Content.SetActive(false);
            }

            // The first pass handles only bear boxes, so bears take the first sell slots and other
            // goods follow in the second pass.
            for (int i = 0; i < warehouseBoxesSettings.Length; i++)
            {
                var item = warehouseBoxesSettings[i];
                if (item.GoodsType == LevelWarehouseBox.Bear)
                {
                    // For bears this condition is always true, so every bear box activates a sell
                    // slot of its own, while the dictionary keeps the first bear slot and all bear
                    // counts are added to it.
                    if (_filledGoodsSlots.ContainsKey(item.GoodsType) is false ||
                        item.GoodsType == LevelWarehouseBox.Bear)
                    {
                        if (_filledGoodsSlots.ContainsKey(item.GoodsType) is false)
                        {
                            _filledGoodsSlots.Add(item.GoodsType, _sellSlots[selectedGoodsCount]);
                        }

                        _sellSlots[selectedGoodsCount].Content.SetActive(true);
                        _sellSlots[selectedGoodsCount].Init(item, SellItem);
                        selectedGoodsCount++;
                    }

                    _filledGoodsSlots[item.GoodsType].AddCount(warehouseBoxes[i].Value);
                }
            }

            // The second pass gives each non-bear goods type one sell slot, shared by all boxes of
            // that type, and sums their counts into it.
            for (int i = 0; i < warehouseBoxesSettings.Length; i++)
            {
                var item = warehouseBoxesSettings[i];
                if (item.GoodsType != LevelWarehouseBox.Bear)
                {
                    if (_filledGoodsSlots.ContainsKey(item.GoodsType) is false ||
                        item.GoodsType == LevelWarehouseBox.Bear)
                    {
                        if (_filledGoodsSlots.ContainsKey(item.GoodsType) is false)
                        {
                            _filledGoodsSlots.Add(item.GoodsType, _sellSlots[selectedGoodsCount]);
                        }

                        _sellSlots[selectedGoodsCount].Content.SetActive(true);
                        _sellSlots[selectedGoodsCount].Init(item, SellItem);
                        selectedGoodsCount++;
                    }

                    _filledGoodsSlots[item.GoodsType].AddCount(warehouseBoxes[i].Value);
                }
            }

            // Each matching entity is one live animal, so animal counts come from entity counts
            // rather than a stored number.
            var animalsTypes =
                _animalsQuery.ToComponentDataArray<LevelAnimalTypeData>(Allocator.Temp);

            foreach (var animalType in animalsTypes)
            {
                if (_filledAnimalsSlots.ContainsKey(animalType.Value) is false)
                {
                    _filledAnimalsSlots.Add(animalType.Value, _sellSlots[selectedGoodsCount]);
                    _sellSlots[selectedGoodsCount].Content.SetActive(true);
                    _sellSlots[selectedGoodsCount].Init(animalType.Value, SellItem);
                    selectedGoodsCount++;
                }

                _filledAnimalsSlots[animalType.Value].AddCount(1);
            }

            // With nothing to sell, slot 0 is used for the page lookup so the index below does not
            // become -1.
            if (selectedGoodsCount == 0)
            {
                selectedGoodsCount = 1;
            }

            // Finds which page panel is the parent of the last used sell slot; for example, if
            // slots sit eight per page and 11 slots are used, slot 10 sits on the second page and
            // _maxPage becomes 1.
            _maxPage = _sellSlotsPages.IndexOf(_sellSlots[selectedGoodsCount - 1].transform.parent.gameObject);

            var carSettings = _carQuery.GetSingleton<CarSettingsData>();

            // Only the first Capacity truck slots are shown; each is emptied and reports back
            // through UpdateUI when the player clears it.
            for (int i = 0; i < _carSlots.Length; i++)
            {
                _carSlots[i].ClearSlotType();
                if (i < carSettings.Capacity)
                {
                    _carSlots[i].Content.gameObject.SetActive(true);
                    _carSlots[i].SetClearAction(UpdateUI);
                }
                else
                {
                    _carSlots[i].Content.gameObject.SetActive(false);
                }
            }

            // The native arrays are no longer needed once slot counts are copied, so they are
            // released before the UI refresh.
            animalsTypes.Dispose();
            warehouseBoxesSettings.Dispose();
            warehouseBoxes.Dispose();

            UpdateUI();
            ShowSelectedPage();
        }

        /// <summary>
        /// Stops at _maxPage, so the player cannot page past the last page that has filled slots.
        /// </summary>
        public void NextPage()
        {
            if (_selectedPage == _maxPage) return;

            ++_selectedPage;
            ShowSelectedPage();
        }

        public void PrevPage()
        {
            if (_selectedPage == 0) return;

            --_selectedPage;
            ShowSelectedPage();
        }

        /// <summary>
        /// Shows only the selected page and hides each arrow that has no page in its direction.
        /// </summary>
        private void ShowSelectedPage()
        {
            _nextPageButton.gameObject.SetActive(_selectedPage < _maxPage);
            _prevPageButton.gameObject.SetActive(_selectedPage > 0);

            for (var i = 0; i < _sellSlotsPages.Length; i++)
            {
                _sellSlotsPages[i].SetActive(i == _selectedPage);
            }

            // CarSellSlot.UpdateUI does nothing while a slot is inactive, so slots on the newly
            // shown page are refreshed here.
            UpdateUI();
        }

        /// <summary>
        /// Walks the active truck slots to total loaded amounts per type, the income and the number
        /// of empty slots, then tells each sell slot how much is already loaded and how much room
        /// is left.
        /// </summary>
        private void UpdateUI()
        {
            _sellMoney = 0;
            var goodsActualCounts = new Dictionary<LevelWarehouseBox, int>();
            var animalsActualCounts = new Dictionary<LevelAnimal, int>();
            int emptySlots = 0;
            var hasContent = false;
            foreach (var carSlot in _carSlots)
            {
                if (carSlot.Content.activeSelf)
                {
                    if (carSlot.SlotType == CarDeliverySlotType.Animal)
                    {
                        if (animalsActualCounts.ContainsKey(carSlot.AnimalType) is false)
                        {
                            animalsActualCounts.Add(carSlot.AnimalType, 0);
                        }

                        animalsActualCounts[carSlot.AnimalType] += carSlot.GoodsQuantity;

                        _sellMoney += _levelAnimalsPrices.GetAnimalPrice(carSlot.AnimalType).SellPrice *
                                      carSlot.GoodsQuantity;

                        hasContent = true;

                    }
                    else if (carSlot.SlotType == CarDeliverySlotType.Goods)
                    {
                        if (goodsActualCounts.ContainsKey(carSlot.GoodsType) is false)
                        {
                            goodsActualCounts.Add(carSlot.GoodsType, 0);
                        }

                        goodsActualCounts[carSlot.GoodsType] += carSlot.GoodsQuantity;

                        _sellMoney += _levelWarehouseBoxesPrices.GetPrice(carSlot.GoodsType).SellPrice *
                                      carSlot.GoodsQuantity;

                        hasContent = true;
                    }
                    else
                    {
                        emptySlots++;
                    }

                    // The order button is usable only while at least one active truck slot holds
                    // animals or goods.
                    _orderButton.interactable = hasContent;
                }
            }

            _incomeLabel.text = _sellMoney.ToKString();

            foreach (var selectedAnimalSellSlot in _filledAnimalsSlots)
            {
                var actualCount = animalsActualCounts.ContainsKey(selectedAnimalSellSlot.Key)
                    ? animalsActualCounts[selectedAnimalSellSlot.Key]
                    : 0;

                // An animal truck slot holds 5 animals, so room is empty slots times 5 plus the
                // remainder of the loaded count; for example, 2 empty slots and 7 cows loaded
                // gives 2*5+2 = 12.
                var selectedCount = actualCount % 5;
                selectedAnimalSellSlot.Value.UpdateUI(actualCount, emptySlots * 5 + selectedCount);
            }

            foreach (var selectedGoodSellSlot in _filledGoodsSlots)
            {
                var actualCount = (goodsActualCounts.ContainsKey(selectedGoodSellSlot.Key)
                    ? goodsActualCounts[selectedGoodSellSlot.Key]
                    : 0);
                // Same room rule for goods, using the box capacity of that goods type instead of
                // 5.
                var selectedCount = actualCount % selectedGoodSellSlot.Value.WarehouseBoxSettings.Capacity;

                // Bears are updated per visible bear slot: one bear slot per loaded bear shows as
                // loaded with no room, and the rest get -100 and the empty slot count.
                if (selectedGoodSellSlot.Key == LevelWarehouseBox.Bear)
                {
                    var actualBearsCount = actualCount;
                    foreach (var carSellSlot in _sellSlots)
                    {
                        if (carSellSlot.Content.activeSelf && carSellSlot.SlotType != SlotType.Animal)
                        {
                            if (carSellSlot.WarehouseBoxSettings.GoodsType == LevelWarehouseBox.Bear)
                            {
                                if (actualBearsCount <= 0)
                                {
                                    // With -100 the slot computes its count as its stock plus 100,
                                    // and its buttons stay usable while at least one truck slot is
                                    // empty.
                                    carSellSlot.UpdateUI(-100, emptySlots);
                                }
                                else
                                {
                                    // Passing 0 as room disables this bear slot's buttons, since
                                    // its bear is already on the truck.
                                    carSellSlot.UpdateUI(actualCount, 0);
                                }

                                actualBearsCount--;
                            }
                        }
                    }

                    // Bear slots are fully handled above, so the shared room update below is
                    // skipped for them.
                    continue;
                }

                selectedGoodSellSlot.Value.UpdateUI(actualCount,
                    emptySlots * selectedGoodSellSlot.Value.WarehouseBoxSettings.Capacity + selectedCount);
            }
        }

        /// <summary>
        /// Spreads quantity over the active truck slots that are not holding animals, in order: an
        /// empty slot is claimed for this goods type, and each slot of that type is topped up to
        /// box capacity. With capacity 10, 15 items and a first slot holding 6, that slot gets 4,
        /// the next empty slot 10 and the one after 1. Items that do not fit are dropped.
        /// </summary>
        private void SellItem(WarehouseBoxSettingsData warehouseBoxSettings, int quantity)
        {
            int actualQuantity = quantity;

            foreach (var carSlot in _carSlots)
            {
                if (carSlot.Content.activeSelf && carSlot.SlotType != CarDeliverySlotType.Animal)
                {
                    // Stops before claiming another empty slot once everything is placed, so no
                    // slot is left typed but empty.
                    if (actualQuantity == 0)
                    {
                        break;
                    }

                    if (carSlot.SlotType == CarDeliverySlotType.None)
                    {
                        carSlot.SetGoods(warehouseBoxSettings.GoodsType);
                    }

                    if (carSlot.GoodsType == warehouseBoxSettings.GoodsType)
                    {
                        var addedGoods = math.min(warehouseBoxSettings.Capacity - carSlot.GoodsQuantity,
                            actualQuantity);
                        carSlot.AddGoods(addedGoods);
                        actualQuantity -= addedGoods;
                    }
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Same filling rule as the goods overload, but for animals, with 5 animals per truck slot
        /// and skipping slots that hold goods.
        /// </summary>
        private void SellItem(LevelAnimal levelAnimal, int quantity)
        {
            int actualQuantity = quantity;

            foreach (var carSlot in _carSlots)
            {
                if (carSlot.Content.activeSelf && carSlot.SlotType != CarDeliverySlotType.Goods)
                {
                    if (actualQuantity == 0)
                    {
                        break;
                    }

                    if (carSlot.SlotType == CarDeliverySlotType.None)
                    {
                        carSlot.SetAnimal(levelAnimal);
                    }

                    if (carSlot.AnimalType == levelAnimal)
                    {
                        var addedGoods = math.min(5 - carSlot.GoodsQuantity,
                            actualQuantity);
                        carSlot.AddGoods(addedGoods);
                        actualQuantity -= addedGoods;
                    }
                }
            }

            UpdateUI();
        }

        /// <summary>
        /// Applies the truck's contents to the world and launches the car. It relies on _sellMoney
        /// from the last UpdateUI, which every load change triggers.
        /// </summary>
        public void MakeSell()
        {
            var carEntity = _carQuery.GetSingletonEntity();

            var animals = _animalsQuery.ToEntityArray(Allocator.TempJob);
            var animalsTypes =
                _animalsQuery.ToComponentDataArray<LevelAnimalTypeData>(Allocator.TempJob);

            var boxes = _warehouseBoxesQuery.ToEntityArray(Allocator.TempJob);
            var warehouseBoxesSettings =
                _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxSettingsData>(Allocator.TempJob);
            var warehouseBoxes =
                _warehouseBoxesQuery.ToComponentDataArray<WarehouseBoxCurrentBoxesCountData>(Allocator.TempJob);

            foreach (var carSlot in _carSlots)
            {
                if (carSlot.Content.activeSelf)
                {
                    // For each loaded animal, the first remaining entity of that type loses both
                    // its GameObject and its entity, and is marked Entity.Null so later searches
                    // skip it.
                    if (carSlot.SlotType == CarDeliverySlotType.Animal)
                    {
                        for (int j = 0; j < carSlot.GoodsQuantity; j++)
                        {
                            for (int i = 0; i < animalsTypes.Length; i++)
                            {
                                if (animals[i] != Entity.Null && animalsTypes[i].Value == carSlot.AnimalType)
                                {
                                    var animalTransform = _entityManager.GetComponentObject<Transform>(animals[i]);
                                    Destroy(animalTransform.gameObject);
                                    _entityManager.DestroyEntity(animals[i]);
                                    animals[i] = Entity.Null;
                                    break;
                                }
                            }
                        }
                    }
                    else if (carSlot.SlotType == CarDeliverySlotType.Goods)
                    {
                        // Deducts this truck slot's quantity from the warehouse boxes of the same
                        // goods type, emptying the smallest non-empty box first.
                        var toSellCount = carSlot.GoodsQuantity;
                        for (var i = 0; i < warehouseBoxesSettings.Length; i++)
                        {
                            //выбираем слот с товаром наименьшего количества
                            if (warehouseBoxesSettings[i].GoodsType != carSlot.GoodsType) continue;
                            var selectedSlot = -1;
                            for (var j = 0; j < warehouseBoxesSettings.Length; j++)
                            {
                                var boxSettings = warehouseBoxesSettings[j];
                                if (boxSettings.GoodsType != carSlot.GoodsType || warehouseBoxes[j].Value == 0) continue;

                                // A non-empty box with an equal or smaller count replaces the
                                // current pick, so among ties the later box wins.
                                if (selectedSlot <= -1 || warehouseBoxes[selectedSlot].Value <= 0 ||
                                    warehouseBoxes[selectedSlot].Value >= warehouseBoxes[j].Value)
                                {
                                    selectedSlot = j;
                                }
                            }

                            // No non-empty box of this type is left; the loop moves on and leaves
                            // the remaining quantity unsold from stock.
                            if (selectedSlot == -1) continue;
                            var slotData = warehouseBoxes[selectedSlot];
                            // For example, boxes holding 3 and 8 with 5 to sell: the 3 box drops
                            // to 0 leaving 2, then the next pass takes 2 from the 8 box, leaving
                            // 6.
                            var slotValue = math.min(toSellCount, slotData.Value);
                            slotData.Value -= slotValue;
                            warehouseBoxes[selectedSlot] = slotData;
                            toSellCount -= slotValue;
                            if (toSellCount == 0) break;
                        }
                    }
                }
            }

            // Changes were made in the copied arrays; this loop writes them back to the entities.
            for (int i = 0; i < warehouseBoxes.Length; i++)
            {
                // Any box whose count is zero is removed, with its child entities and GameObject,
                // and a new entity with WarehouseBoxSortData is created for each removed box.
                if (warehouseBoxes[i].Value == 0)
                {
                    if (_entityManager.HasComponent<Child>(boxes[i]))
                    {
                        var boxChildren = _entityManager.GetBuffer<Child>(boxes[i]);
                        var boxChildrenArray = boxChildren.ToNativeArray(Allocator.TempJob);
                        for (var j = 0; j < boxChildrenArray.Length; j++)
                        {
                            var child = boxChildrenArray[j];
                            _entityManager.DestroyEntity(child.Value);
                        }

                        boxChildrenArray.Dispose();
                    }

                    var boxTransform = _entityManager.GetComponentObject<Transform>(boxes[i]);
                    Destroy(boxTransform.gameObject);
                    _entityManager.DestroyEntity(boxes[i]);
                    var sortEntity = _entityManager.CreateEntity();
                    _entityManager.AddComponent<WarehouseBoxSortData>(sortEntity);
                }
                else
                {
                    _entityManager.SetComponentData(boxes[i], warehouseBoxes[i]);
                }
            }

            animalsTypes.Dispose();
            animals.Dispose();
            warehouseBoxesSettings.Dispose();
            warehouseBoxes.Dispose();
            boxes.Dispose();

            // Sets the car to Ride and attaches the income it carries.
            _entityManager.AddComponentData(carEntity, new CarTransitionData() { State = CarState.Ride });
            _entityManager.AddComponentData(carEntity, new CarRideMoneyData() { MoneyCount = _sellMoney });

            Hide();
        }

        #endregion
    }
}
