/*
 * Drives one card in the truck sale window, standing for either a warehouse goods type or an
 * animal type. Init picks the layout (a separate bear layout or the regular one), price text and
 * icon, and stores the window's sell callback. AddCount builds up the stock count, and UpdateUI
 * subtracts what is already loaded and enables the sell buttons only while stock and truck room
 * remain. SellOne and SellTen send an amount to the stored callback, and the window then refreshes
 * every card.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Level.Buildings.Warehouse;
using FarmFrenzy.Level.UI.Icons;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.Delivery.Car
{
    public class CarSellSlot : MonoBehaviour
    {
        #region Инъекции

        [Inject] private DeliveryIcons _deliveryIcons;
        [Inject] private Core.Level.WarehouseBox.LevelWarehouseBoxesPrices _levelWarehouseBoxesPrices;
        [Inject] private LevelAnimalsPrices _levelAnimalsPrices;

        #endregion

        #region Поля

        [SerializeField] private GameObject _regular;
        [SerializeField] private GameObject _bear;
        [SerializeField] private TextMeshProUGUI _bearPriceText;
        [SerializeField] private Button _sellBear;

        [SerializeField] private Image _iconImage;
        [SerializeField] private TextMeshProUGUI _countText;
        [SerializeField] private TextMeshProUGUI _priceText;

        [SerializeField] private Button _sellOneButton;
        /// <summary>
        /// FormerlySerializedAs makes Unity load data saved under the name "_sellAllButton" into
        /// this field.
        /// </summary>
        [FormerlySerializedAs("_sellAllButton")] [SerializeField]
        private Button _sellTenButton;
        
        
        [SerializeField] private GameObject _content;

        /// <summary>
        /// Decides which callback and data SellOne and SellTen use.
        /// </summary>
        private SlotType _slotType;
        private Action<WarehouseBoxSettingsData, int> _sellBoxAction;
        private Action<LevelAnimal, int> _sellAnimalAction;

        /// <summary>
        /// Total stock of this item, built up through AddCount after each Init.
        /// </summary>
        private int _count;
        /// <summary>
        /// Stock not yet loaded on the truck, as worked out by the last UpdateUI; it caps SellTen.
        /// </summary>
        private int _currentCount;
        private WarehouseBoxSettingsData _warehouseBoxSettingsData;
        private LevelAnimal _levelAnimal;

        public GameObject Content => _content;
        public WarehouseBoxSettingsData WarehouseBoxSettings => _warehouseBoxSettingsData;
        public LevelAnimal LevelAnimal => _levelAnimal;
        public Button SellBear => _sellBear;
        public Button SellOneButton => _sellOneButton;

        public Button SellTenButton => _sellTenButton;

        public SlotType SlotType => _slotType;

        #endregion

        public void Init(WarehouseBoxSettingsData warehouseBoxSettingsData, Action<WarehouseBoxSettingsData, int> sellAction)
        {
            // Bear cards use their own layout and price label; other goods use the regular layout.
            if (warehouseBoxSettingsData.GoodsType == Core.Level.WarehouseBox.LevelWarehouseBox.Bear)
            {
                _regular.SetActive(false);
                _bear.SetActive(true);
                _bearPriceText.text =
                    _levelWarehouseBoxesPrices.GetPrice(warehouseBoxSettingsData.GoodsType).SellPrice.ToKString();
            }
            else
            {
                _regular.SetActive(true);
                _bear.SetActive(false);
                // The TextMeshPro sprite tag draws a money icon in front of the price.
                _priceText.text = "<sprite=\"font_money\" index=0>" +
                                  _levelWarehouseBoxesPrices.GetPrice(warehouseBoxSettingsData.GoodsType).SellPrice
                                      .ToKString();
            }

            _slotType = SlotType.WarehouseBox;

            _sellBoxAction = sellAction;
            // The count is reset here, so Init must come before the AddCount calls that fill it.
            _count = 0;
            _warehouseBoxSettingsData = warehouseBoxSettingsData;
            _iconImage.sprite = _deliveryIcons.GetCardIcon(warehouseBoxSettingsData.GoodsType);
        }

        public void Init(LevelAnimal levelAnimal, Action<LevelAnimal, int> sellAction)
        {
            _regular.SetActive(true);
            _bear.SetActive(false);

            _slotType = SlotType.Animal;

            _sellAnimalAction = sellAction;
            _count = 0;
            _levelAnimal = levelAnimal;
            _priceText.text = "<sprite=\"font_money\" index=0>" +
                              _levelAnimalsPrices.GetAnimalPrice(_levelAnimal).SellPrice.ToKString();
            _iconImage.sprite = _deliveryIcons.GetCardIcon(_levelAnimal);
        }

        public void AddCount(int count)
        {
            _count += count;
        }

        /// <summary>
        /// Skips inactive cards, so cards on hidden pages keep their previous values until shown
        /// again.
        /// </summary>
        public void UpdateUI(int currentSellCount, int possibleSellCount)
        {
            if (!isActiveAndEnabled) return;

            _currentCount = _count - currentSellCount;

            _countText.text = "x" + _currentCount;

            // For example, 4 in stock with 4 loaded gives 0 left, so all three buttons are
            // disabled whatever the truck room.
            var isInteractable = _currentCount > 0 && possibleSellCount >= 1;
            _sellTenButton.interactable = _sellOneButton.interactable = _sellBear.interactable = isInteractable;
        }

        public void SellOne()
        {
            if (_slotType == SlotType.WarehouseBox)
            {
                _sellBoxAction.Invoke(_warehouseBoxSettingsData, 1);
                return;
            }

            _sellAnimalAction.Invoke(_levelAnimal, 1);
        }
        
        public void SellTen()
        {
            if (_slotType == SlotType.WarehouseBox)
            {
                // Sends at most 10, or less when fewer remain unloaded; with 7 left, 7 is sent.
                _sellBoxAction.Invoke(_warehouseBoxSettingsData, Mathf.Min(10, _currentCount));
                return;
            }

            _sellAnimalAction.Invoke(_levelAnimal, Mathf.Min(10, _currentCount));
        }
    }
}
