/*
 * Shows one cargo slot of the plane order window, holding an optional warehouse goods type and a
 * quantity. A null goods type means the slot is empty, so it shows the empty sprite and hides its
 * button. PlaneDeliveryWindow fills slots through SetGoods and AddGoods. ClearSlot empties a slot
 * and calls the window back through the action registered with SetClearAction.
 */
using System;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level.UI.Icons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.Delivery.Plane
{
    public class PlaneDeliverySlot : MonoBehaviour
    {
        [Inject]
        private DeliveryIcons _deliveryIcons;

        [SerializeField] 
        private Image _icon;

        [SerializeField] 
        private TextMeshProUGUI _countLabel;

        [SerializeField]
        private Button _button;

        [SerializeField] 
        private GameObject _content;

        [SerializeField] 
        private Sprite _emptySprite;

        /// <summary>
        /// Null marks an empty slot; a value marks the goods type that the slot holds.
        /// </summary>
        private LevelWarehouseBox? _goodsType;
        private int _goodsQuantity;

        public LevelWarehouseBox? GoodsType => _goodsType;
        public int GoodsQuantity => _goodsQuantity;
        /// <summary>
        /// Called by ClearSlot after the slot is emptied; PlaneDeliveryWindow registers its
        /// UpdateUI here in Awake.
        /// </summary>
        public Action _clearAction;

        public Button Button => _button;
        public GameObject Content => _content;

        public void SetClearAction(Action clearAction)
        {
            _clearAction = clearAction;
        }

        /// <summary>
        /// Any call, including one with null, resets the quantity to zero and the label to "-"
        /// before the icon is refreshed.
        /// </summary>
        public void SetGoods(LevelWarehouseBox? goodsType)
        {
            _goodsType = goodsType;
            _goodsQuantity = 0;
            _countLabel.text = "-";

            UpdateIcon();
        }

        /// <summary>
        /// Adds to the existing quantity; a slot holding 7 that gets 3 shows "x10".
        /// </summary>
        public void AddGoods(int quantity)
        {
            _goodsQuantity += quantity;
            _countLabel.text = $"x{_goodsQuantity}";
        }

        /// <summary>
        /// The button is shown only for a slot that holds goods, so an empty slot offers nothing to
        /// clear.
        /// </summary>
        private void UpdateIcon()
        {
            if (_goodsType.HasValue)
            {
                _icon.sprite = _deliveryIcons.GetSlotIcon(_goodsType.Value);
                _button.gameObject.SetActive(true);
            }
            else
            {
                _icon.sprite = _emptySprite;
                _button.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Empties the slot and then calls the registered callback, so the window recomputes its
        /// price and button states.
        /// </summary>
        public void ClearSlot()
        {
            SetGoods(null);
            _clearAction();
        }
    }
}
