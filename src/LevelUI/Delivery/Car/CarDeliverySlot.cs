/*
 * Shows one slot of the car delivery panel, holding either a warehouse goods type or an animal
 * type with an accumulated quantity. SetGoods or SetAnimal picks what the slot holds, and AddGoods
 * increases the count and its label. UpdateIcon keeps the icon and the button in step with the
 * slot type. ClearSlot resets the slot and then calls back its owner through the action given to
 * SetClearAction.
 */
using System;
using FarmFrenzy.Core.Level.Animals;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level.UI.Icons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.Delivery.Car
{
    public class CarDeliverySlot : MonoBehaviour
    {
        /// <summary>
        /// Injected by Zenject; it supplies the slot sprite for goods and animal types.
        /// </summary>
        [Inject]
        private DeliveryIcons _deliveryIcons;
        
        [SerializeField]
        private Image _icon;
        [SerializeField]
        private TextMeshProUGUI _countLabel;
        [SerializeField]
        private Button _button;
        public Button Button => _button;

        /// <summary>
        /// Only meaningful while SlotType is Goods; the value stays stored after the slot is
        /// cleared.
        /// </summary>
        public LevelWarehouseBox GoodsType => _goodsType;
        /// <summary>
        /// Only meaningful while SlotType is Animal.
        /// </summary>
        public LevelAnimal AnimalType => _animalType;
        public int GoodsQuantity => _goodsQuantity;

        public CarDeliverySlotType SlotType => _slotType;
        private CarDeliverySlotType _slotType;
        private LevelWarehouseBox _goodsType;
        private LevelAnimal _animalType;    
        private int _goodsQuantity;
        /// <summary>
        /// Invoked by ClearSlot after the slot is reset, so the owner can recompute its totals;
        /// SetClearAction must be called before ClearSlot runs.
        /// </summary>
        public Action _clearAction;
        
        [SerializeField] 
        private GameObject _content;
        public GameObject Content => _content;
        
        [SerializeField] 
        private Sprite _emptySprite;

        
        public void SetClearAction(Action clearAction)
        {
            _clearAction = clearAction;
        }

        /// <summary>
        /// Sets the type to None and the label to "-"; UpdateIcon then shows the empty sprite and
        /// hides the button.
        /// </summary>
        public void ClearSlotType()
        {
            _slotType = CarDeliverySlotType.None;
            _countLabel.text = "-";
            UpdateIcon();
        }

        /// <summary>
        /// Resets the quantity to zero without rewriting the label; the label changes on the next
        /// AddGoods call.
        /// </summary>
        public void SetGoods(LevelWarehouseBox goodsType)
        {
            _slotType = CarDeliverySlotType.Goods;
            _goodsType = goodsType;
            _goodsQuantity = 0;

            UpdateIcon();
        }

        public void SetAnimal(LevelAnimal type)
        {
            _slotType = CarDeliverySlotType.Animal;
            _animalType = type;
            _goodsQuantity = 0;
            UpdateIcon();
        }

        /// <summary>
        /// Quantities add up: two calls with 3 give a quantity of 6 and the label "x6".
        /// </summary>
        public void AddGoods(int quantity)
        {
            _goodsQuantity += quantity;
            _countLabel.text = $"x{_goodsQuantity}";
        }

        /// <summary>
        /// Animal and Goods slots get their sprite from DeliveryIcons and show the button; any
        /// other type, including None, shows _emptySprite and hides the button.
        /// </summary>
        private void UpdateIcon()
        {
            if (_slotType==CarDeliverySlotType.Animal)
            {
                _icon.sprite = _deliveryIcons.GetSlotIcon(_animalType);
                _button.gameObject.SetActive(true);
            } else if (_slotType==CarDeliverySlotType.Goods)
            {
                _icon.sprite = _deliveryIcons.GetSlotIcon(_goodsType);
                _button.gameObject.SetActive(true);
            }
            else
            {
                _icon.sprite = _emptySprite;
                _button.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// A slot with a zero quantity is left unchanged and the callback is not called.
        /// </summary>
        public void ClearSlot()
        {
            if (_goodsQuantity == 0) return;
            ClearSlotType();
            _clearAction();
        }
    }
}
