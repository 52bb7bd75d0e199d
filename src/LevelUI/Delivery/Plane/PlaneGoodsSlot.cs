/*
 * Shows one goods type that can be ordered by plane, with its icon, its buy price and a row of
 * buttons for fixed quantities. Init binds the slot to a type, a set of quantities and the
 * window's order callback. UpdateButtons enables a button only when that quantity is both
 * affordable and fits in the cargo room left. Buy forwards the chosen quantity to the callback.
 */
using System;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level.UI.Icons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.Delivery.Plane
{
    public class PlaneGoodsSlot : MonoBehaviour
    {
        [Inject]
        private DeliveryIcons _deliveryIcons;
        
        [Inject]
        private LevelWarehouseBoxesPrices _levelWarehouseBoxesPrices;
        
        [SerializeField] 
        private Image _iconImage;

        [SerializeField]
        private TextMeshProUGUI _priceText;

        [SerializeField]
        private Button[] _orderButtons;
        public Button[] OrderButtons => _orderButtons;

        [SerializeField] 
        private GameObject _content;

        private LevelWarehouseBox _goodsType;
        public LevelWarehouseBox GoodsType => _goodsType;
        /// <summary>
        /// Shared with the window; index i gives the quantity for _orderButtons[i], so the array
        /// must be at least as long as the button array.
        /// </summary>
        private int[] _orderCounts;
        
        private int _goodPrice;

        private Action<LevelWarehouseBox, int> _orderItemAction;
        public GameObject Content => _content;
        
        /// <summary>
        /// Caches the BuyPrice for this type and writes each quantity into the text of its button.
        /// </summary>
        public void Init(Action<LevelWarehouseBox, int> orderItemAction, LevelWarehouseBox goodsType, int[] orderCounts)
        {
            _goodsType = goodsType;
            _goodPrice = _levelWarehouseBoxesPrices.GetPrice(goodsType).BuyPrice;
            _iconImage.sprite = _deliveryIcons.GetCardIcon(goodsType);
            _priceText.text = _goodPrice.ToString();
            _orderItemAction = orderItemAction;
            _orderCounts = orderCounts;

            for (int i = 0; i < _orderButtons.Length; i++)
            {
                _orderButtons[i].GetComponentInChildren<TextMeshProUGUI>().text = orderCounts[i].ToString();
            }
        }

        /// <summary>
        /// Inactive slots are skipped. With quantities {1, 5, 10}, a price of 100, 600 money and
        /// room for 7, the 1 and 5 buttons are enabled; the 10 button fails both checks.
        /// </summary>
        public void UpdateButtons(int levelMoney, int possibleOrderCount)
        {
            if(!_content.activeSelf) return;
            
            for (int i = 0; i < _orderButtons.Length; i++)
            {
                _orderButtons[i].interactable = _orderCounts[i] * _goodPrice <= levelMoney && 
                                                possibleOrderCount >= _orderCounts[i];
            }
        }
        
        /// <summary>
        /// Sends the goods type and the quantity at countIndex to the callback passed to Init.
        /// </summary>
        public void Buy(int countIndex)
        {
            _orderItemAction(_goodsType, _orderCounts[countIndex]);
        }
    }
}
