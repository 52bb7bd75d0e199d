/*
 * Lets the player build a plane order from the goods that the level allows and then start the
 * flight. Awake binds one PlaneGoodsSlot to each allowed goods type. Show reads the plane capacity
 * from the ECS world and enables that many PlaneDeliverySlots. Goods-slot buttons call OrderItem,
 * which fills the cargo slots. After each change, UpdateUI recomputes the order price, how much
 * room is left for each goods type and which buttons are enabled. MakeOrder spends the money,
 * writes the cargo into a buffer on the plane entity and requests the Flight state.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Level.WarehouseBox;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Unity.Mathematics;
using Unity.Entities;
using Zenject;

namespace FarmFrenzy.LevelUI.Delivery.Plane
{
    public class PlaneDeliveryWindow : GameWindow
    {
        [Inject]
        private ILevelDescription _levelDescription;

        [Inject]
        private LevelWarehouseBoxesPrices _levelWarehouseBoxesPrices;

        [Inject]
        private LevelState _levelState;

        /// <summary>
        /// The quantities offered by each goods slot's buttons; each PlaneGoodsSlot labels button i
        /// with entry i.
        /// </summary>
        [SerializeField]
        private int[] orderCounts;

        [SerializeField] 
        private PlaneGoodsSlot[] _goodsSlots;

        [SerializeField] 
        private PlaneDeliverySlot[] _planeSlots;

        [SerializeField] 
        private TextMeshProUGUI _orderPriceText;

        [SerializeField] 
        private Button _orderButton;
        public Button OrderButton => _orderButton;
        
        
        /// <summary>
        /// Cached by UpdateUI and then charged by MakeOrder, so it always reflects the last
        /// recalculation.
        /// </summary>
        private int _orderPrice;

        //ECS
        private EntityManager _entityManager;
        private EntityQuery _planeQuery;


        /// <summary>
        /// All goods slots start inactive; only as many as there are allowed goods types are
        /// enabled, in order, and any goods beyond the number of slots are ignored.
        /// </summary>
        private void Awake()
        {
            var goods = _levelDescription.PlaneDeliveryGoods;
            var goodsIndex = 0;
            
            for (int i = 0; i < _goodsSlots.Length; i++)
            {
                _goodsSlots[i].Content.SetActive(false);
            }

            foreach (var good in goods)
            {
                if (goodsIndex >= _goodsSlots.Length)
                {
                    break;
                }
                
                _goodsSlots[goodsIndex].Content.SetActive(true);
                _goodsSlots[goodsIndex].Init(OrderItem, (LevelWarehouseBox)good, orderCounts);
                
                goodsIndex++;
            }

            // Clearing any cargo slot triggers UpdateUI, which keeps the price and button states
            // current.
            foreach (var planeSlot in _planeSlots)
            {
                planeSlot.SetClearAction(UpdateUI);
            }
        }

        public override void Show()
        {
            base.Show();

            // The EntityManager and the query are fetched once, on the first Show, and reused
            // afterwards.
            if (_entityManager == default)
            {
                _entityManager = World.DefaultGameObjectInjectionWorld.EntityManager;
                _planeQuery =
                    _entityManager.CreateEntityQuery(ComponentType.ReadWrite<PlaneIdleStateData>(), ComponentType.ReadOnly<PlaneSettingsData>());
            }

            // GetSingleton requires exactly one entity that matches the plane query.
            var planeSettings = _planeQuery.GetSingleton<PlaneSettingsData>();

            // Every cargo slot is emptied; only the first Capacity slots are enabled, so a
            // capacity of 3 with 5 slots leaves slots 3 and 4 inactive.
            for (int i = 0; i < _planeSlots.Length; i++)
            {
                _planeSlots[i].SetGoods(null);

                if (i < planeSettings.Capacity)
                    _planeSlots[i].Content.SetActive(true);
                else
                    _planeSlots[i].Content.SetActive(false);
            }

            UpdateUI();
        }

        /// <summary>
        /// The order is valid when at least one active slot holds goods; the price is BuyPrice
        /// times the quantity, summed over those slots.
        /// </summary>
        private void UpdateUI()
        {
            bool isOrderValid = false;
            
            //calculate current order price
            _orderPrice = 0;
            foreach (var planeSlot in _planeSlots)
            {
                if (!planeSlot.Content.activeSelf) continue;
                
                if(planeSlot.GoodsType == null) continue;
                _orderPrice += _levelWarehouseBoxesPrices.GetPrice(planeSlot.GoodsType.Value).BuyPrice * planeSlot.GoodsQuantity;
                isOrderValid = true;
            }

            //calculate goods sum per goods slot
            foreach (var goodsSlot in _goodsSlots)
            {
                int goodsSum = 0;
                
                //filter different goods type or not empty
                foreach (var planeSlot in _planeSlots)
                {
                    if (!planeSlot.Content.activeSelf)
                        continue;
                    if(planeSlot.GoodsType != null &&
                        planeSlot.GoodsType != goodsSlot.GoodsType)
                        continue;

                    goodsSum += 10 - planeSlot.GoodsQuantity;
                }
                
                // Buttons are checked against the money left after the current order, not against
                // the full balance.
                goodsSlot.UpdateButtons(_levelState.Money - _orderPrice, goodsSum);
            }

            _orderButton.interactable = isOrderValid;
            _orderPriceText.text = _orderPrice.ToKString();
        }

        /// <summary>
        /// Walks the active slots in order, claims empty slots for this type and tops each matching
        /// slot up to 10. Ordering 15 Eggs with slots Egg 7 and empty adds 3 to the first slot and
        /// 10 to the second, leaving 2 for later slots.
        /// </summary>
        private void OrderItem(LevelWarehouseBox goodsType, int quantity)
        {
            int orderQuantityLeft = quantity;
            foreach (var planeSlot in _planeSlots)
            {
                if(!planeSlot.Content.activeSelf) continue;
                if (orderQuantityLeft == 0) break;
                
                //set valid type if slot don't have it
                if (!planeSlot.GoodsType.HasValue)
                {
                    planeSlot.SetGoods(goodsType);
                }
                
                if (planeSlot.GoodsType == goodsType)
                {
                    var addedGoods = math.min(10 - planeSlot.GoodsQuantity, orderQuantityLeft);
                    planeSlot.AddGoods(addedGoods);
                    orderQuantityLeft -= addedGoods;
                }
            }

            UpdateUI();
        }
        
        /// <summary>
        /// Nothing happens when TrySpendMoney fails; otherwise each active non-empty slot becomes a
        /// PlaneBoxBufferElement, with its type cast to LevelGoods.
        /// </summary>
        public void MakeOrder()
        {
            if (!_levelState.TrySpendMoney(_orderPrice)) return;
            
            var planeEntity = _planeQuery.GetSingletonEntity();
            var bufferElements = _entityManager.AddBuffer<PlaneBoxBufferElement>(planeEntity);
            foreach (var planeSlot in _planeSlots)
            {
                if(!planeSlot.Content.activeSelf) continue;

                if (planeSlot.GoodsType != null)
                {
                    bufferElements.Add(new PlaneBoxBufferElement()
                    {
                        GoodsType = (LevelGoods)planeSlot.GoodsType.Value,
                        Count = planeSlot.GoodsQuantity
                    });
                }
            }

            // Requests the transition of the plane entity to the Flight state and then closes the
            // window.
            _entityManager.AddComponentData(planeEntity, new PlaneTransitionData {State = PlaneState.Flight});
            Hide();
        }
    }
}
