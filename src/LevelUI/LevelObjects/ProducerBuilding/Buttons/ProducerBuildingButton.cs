/*
 * Drives one of a building slot's buy or upgrade buttons. UpdateState runs on each slot state
 * change and picks which building and grade the button offers, or hides it. SetBuilding stores the
 * price and starts a scale animation when the offer changes. Update allows pressing only while the
 * level money covers the price and the slot's building is idle. Press spends the money and spawns
 * the offered building.
 */
using System.Collections;
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Buildings;
using FarmFrenzy.Core.Level.Goods;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.Level.Buildings.Car;
using FarmFrenzy.Level.Buildings.Plane;
using FarmFrenzy.Level.Buildings.ProducerBuilding;
using FarmFrenzy.Level.Buildings.WaterPump;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.LevelUI.Animation;
using TMPro;
using Unity.Entities;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Selectable = UnityEngine.UI.Selectable;

namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons
{
    public class ProducerBuildingButton : MonoBehaviour
    {
        [Inject] private World _world;
        [Inject] private ILevelDescription _levelDescription;
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private LevelBuildingsPrices _levelBuildingsPrices;
        [Inject] private LevelBuildingsState _levelBuildingsState;
        [Inject] private BuyBuildingIcons _buyBuildingIcons;
        [Inject] private LevelState _levelState;
        [SerializeField] private AnimatedSettingsData _animatedSettings;
        [SerializeField] private ProducerBuildingButtonType _type;

        public ProducerBuildingButtonType Type => _type;
        public bool Shown => _shown;

        private Button _button;
        public Button Button => _button;

        private TextMeshProUGUI _label;
        private int _price;
        private LevelBuildingSlot _levelBuildingSlot;
        public LevelBuildingSlot LevelBuildingSlot => _levelBuildingSlot;
        private LevelBuildingSlotConfiguration _buildingSlotConfiguration;
        private LevelBuilding _selectedBuilding;
        private LevelBuildingGrade _selectedBuildingGrade;
        private float _showTime;
        private bool _shown;

        /// <summary>
        /// The slot comes from the parent ProducerBuildingUiSlot. A slot configured with no
        /// building options disables this button for good and never subscribes.
        /// </summary>
        private void Awake()
        {
            var producerBuildingUiSlot = GetComponentInParent<ProducerBuildingUiSlot>();
            _levelBuildingSlot = producerBuildingUiSlot.BuildingSlotIndex;
            _buildingSlotConfiguration = _levelDescription.SlotsSettings.GetValue(_levelBuildingSlot);

            if (_buildingSlotConfiguration.LevelBuilding1 == LevelBuilding.None &&
                _buildingSlotConfiguration.LevelBuilding2 == LevelBuilding.None)
            {
                gameObject.SetActive(false);
                return;
            }

            // The button starts collapsed; only HideAndShowCoroutine grows it.
            transform.localScale = Vector3.zero;

            _button = GetComponent<Button>();
            _label = GetComponentInChildren<TextMeshProUGUI>();
            transform.localScale = Vector3.zero;

            // It subscribes first and then syncs once, so the initial offer does not wait for the
            // first state change.
            _levelBuildingsState.StateChanged += UpdateState;
            UpdateState(_levelBuildingSlot);
        }

        private void UpdateState(LevelBuildingSlot levelBuildingSlot)
        {
            // StateChanged fires for every slot, so events for other slots are ignored.
            if (levelBuildingSlot != _levelBuildingSlot)
                return;

            var building = _levelBuildingsState.LevelBuildings[(int) _levelBuildingSlot];
            var grade = _levelBuildingsState.LevelBuildingsGrades[(int) _levelBuildingSlot];

            if (_type == ProducerBuildingButtonType.Upgrade)
            {
                // The upgrade button hides when the slot is empty or already at Grade5. It also
                // hides once the placed grade reaches the cap this profile has unlocked for that
                // building.
                if (building == LevelBuilding.None ||
                    grade == LevelBuildingGrade.Grade5 ||
                    grade >= _profileProvider.ActiveProfile.ProfileUpgrades.BuildingUpgrades.GetValue(building))
                {
                    Hide();
                    return;
                }

                SetBuilding(building, grade + 1);
            }
            else if (_type == ProducerBuildingButtonType.Primary)
            {
                // The primary button is offered only on an empty slot, always as the first
                // configured building at Grade1.
                if (building == LevelBuilding.None)
                {
                    SetBuilding(_buildingSlotConfiguration.LevelBuilding1, LevelBuildingGrade.Grade1);
                }
                else
                    Hide();
            }
            else if (_type == ProducerBuildingButtonType.Secondary)
            {
                if (_buildingSlotConfiguration.LevelBuilding2 == LevelBuilding.None)
                {
                    Hide();
                    return;
                }

                // The secondary button offers whichever option is not built. An empty slot or
                // LevelBuilding1 gives LevelBuilding2; LevelBuilding2 built gives LevelBuilding1.
                var secondBuilding = building == _buildingSlotConfiguration.LevelBuilding1 ||
                                     building == LevelBuilding.None
                    ? _buildingSlotConfiguration.LevelBuilding2
                    : _buildingSlotConfiguration.LevelBuilding1;

                SetBuilding(secondBuilding, LevelBuildingGrade.Grade1);
            }
        }

        private void Update()
        {
            if (!_shown)
                return;

            var buildingIdle = true;

            // An empty slot or a missing entity yields null, and the building then counts as idle.
            var entityToManage = _levelBuildingsState.LevelBuildingsGameObjects[(int) _levelBuildingSlot]
                ?.GameObjectEntity;

            if (entityToManage != null)
            {
                // Pumping, riding, flying or producing each block the button while that state
                // component is present.
                if (_world.EntityManager.HasComponent<WaterPumpWorkStateData>(entityToManage.Value))
                {
                    buildingIdle = false;
                }
                else if (_world.EntityManager.HasComponent<CarRideStateData>(entityToManage.Value))
                {
                    buildingIdle = false;
                }
                else if (_world.EntityManager.HasComponent<PlaneFlightStateData>(entityToManage.Value))
                {
                    buildingIdle = false;
                }
                else if (_world.EntityManager.HasComponent<ProducerBuildingWorkStateData>(entityToManage.Value))
                {
                    buildingIdle = false;
                }
            }

            // Re-evaluated every frame while shown, so the button reacts to money changes without
            // events.
            _button.interactable = _price <= _levelState.Money && buildingIdle;
        }

        public void Hide()
        {
            // Skipped when the button is already hidden and fully collapsed.
            if (!_shown && _showTime <= 0)
                return;

            // Any running show animation is stopped first, so it cannot grow the button back.
            StopAllCoroutines();
            StartCoroutine(HideCoroutine());
        }

        public void Show()
        {
            StartCoroutine(HideAndShowCoroutine());
        }

        private IEnumerator HideCoroutine()
        {
            _shown = false;
            // The scale is the curve at _showTime/1.6, and time falls at plain deltaTime. A fully
            // shown button (0.8) takes 0.8 s to reach 0, clamped there.
            var appearTime = 1.6f;

            while (_showTime > 0)
            {
                yield return new WaitForEndOfFrame();
                _showTime -= Time.deltaTime;
                _showTime = Mathf.Max(0, _showTime);
                transform.localScale =
                    Vector3.one * EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutElastic)(0, 1,
                        _showTime / appearTime);
            }
        }

        private IEnumerator HideAndShowCoroutine()
        {
            var appearTime = 0.8f;
            float timeModifier = 1;

            // If the button is already visible, it first shrinks at double speed: 0.8 s of show
            // time is gone in 0.4 s. Then it grows with the new offer.
            if (_shown)
            {
                timeModifier = 2;
                _shown = false;

                while (_showTime > 0)
                {
                    yield return new WaitForEndOfFrame();
                    _showTime -= Time.deltaTime * timeModifier;

                    transform.localScale =
                        Vector3.one * EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutElastic)(0, 1,
                            _showTime / appearTime);
                }
            }

            // Upgrade buttons keep their own sprites; buy buttons take the offered building's
            // sprites.
            if (_type != ProducerBuildingButtonType.Upgrade)
            {
                ButtonSpritesUtil.ApplySprites(_button, _buyBuildingIcons.GetButtonSprites(_selectedBuilding));
            }

            _label.text = _price.ToKString();


            // The new price and sprites are applied while collapsed, and the button grows over 0.8
            // s scaled by timeModifier.
            while (_showTime < appearTime)
            {
                yield return new WaitForEndOfFrame();
                _showTime += Time.deltaTime * timeModifier;


                transform.localScale =
                    Vector3.one * EasingFunction.GetEasingFunction(EasingFunction.Ease.EaseOutElastic)(0, 1,
                        _showTime / appearTime);
            }

            _label.gameObject.SetActive(false);
            _label.gameObject.SetActive(true);

            // The button counts as shown only after the grow finishes, so Press and the
            // interactable check wait for it.
            _shown = true;
        }

        public void SetBuilding(LevelBuilding building, LevelBuildingGrade grade)
        {
            // The price is always refreshed, but the animation restarts only when the building or
            // grade differs.
            _price = _levelBuildingsPrices.GetPrice(building, grade);

            if (_selectedBuilding != building || _selectedBuildingGrade != grade)
            {
                _selectedBuildingGrade = grade;
                _selectedBuilding = building;
                Show();
            }
        }

        public void Press()
        {
            // Presses during an animation or while hidden are ignored.
            if (!_shown)
                return;

            // When the level money is short, nothing is spawned.
            if (!_levelState.TrySpendMoney(_price))
                return;

            _levelBuildingsState.SpawnBuilding(_levelBuildingSlot, _selectedBuilding, _selectedBuildingGrade);
        }
    }
}
