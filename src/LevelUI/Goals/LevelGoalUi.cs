/*
 * Displays one level goal, chosen by Index from the level description, with its icon, progress and
 * target. Awake deactivates the element when the level has fewer goals than Index + 1; otherwise
 * it sets the background and the icon. UpdateGoal refreshes the numbers each time it is called.
 * When the goal passes its target, or falls back below it, it hides the element, swaps the
 * background and shows the element again. The background depends on the goal type, or is the
 * complete sprite once the goal is reached.
 */
using System;
using System.Linq;
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Level.UI.Icons;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;
using Unity.Entities;

namespace FarmFrenzy.LevelUI.Goals
{
    public class LevelGoalUi : GameUiElement, IConvertGameObjectToEntity
    {
        [Inject]
        private ILevelDescription _levelDescription;
        
        /// <summary>
        /// Zero-based position of this element in the level's goal list.
        /// </summary>
        public int Index;

        [SerializeField] 
        private TextMeshProUGUI _goalProgressText;
        
        [SerializeField] 
        private TextMeshProUGUI _goalTotalText;

        [SerializeField] 
        private Image _backgroundImage;

        [SerializeField] 
        private Image _goalIcon;

        [SerializeField]
        private Sprite _backgroundCollect;

        [SerializeField]
        private Sprite _backgroundMake;

        [SerializeField]
        private Sprite _completeSprite;

        [Inject]
        private GoalsIcons _goalsIcons;

        private LevelGoalDescription _goalDescription;
        /// <summary>
        /// Tracks the completion state last shown, so the hide and show transition runs only when
        /// that state changes.
        /// </summary>
        private bool _goalComplete;


        private void Awake()
        {
            _goalComplete = false;
            // Index 3 with three goals deactivates the element; no goal description is loaded in
            // that case.
            if (_levelDescription.LevelGoals.Count() <= Index)
            {
                gameObject.SetActive(false);
                return;
            }
            
            _goalDescription = _levelDescription.LevelGoals.ElementAt(Index);

            UpdateBackground();
            _goalIcon.sprite = _goalsIcons.GetGoalIcon(_goalDescription.Type);
        }

        /// <summary>
        /// A completed goal always shows the complete sprite; otherwise the background depends on
        /// the goal type.
        /// </summary>
        private void UpdateBackground()
        {
            if (_goalComplete)
            {
                _backgroundImage.sprite = _completeSprite;
                return;
            }

            switch (_goalDescription.Type)
            {
                // Count goals use the collect background.
                case LevelGoal.BaconCount:
                case LevelGoal.EggCount:
                case LevelGoal.BaconAndEggsCount:
                case LevelGoal.CakeCount:
                case LevelGoal.CreamCount:
                case LevelGoal.PieCount:
                case LevelGoal.PigCount:
                case LevelGoal.DuckCount:
                case LevelGoal.DogCount:
                case LevelGoal.CatCount:
                case LevelGoal.MilkCount:
                case LevelGoal.BurgerCount:
                case LevelGoal.CottageCheeseCount:
                case LevelGoal.CheeseCount:
                case LevelGoal.PizzaCount:
                case LevelGoal.LeavenCount:
                case LevelGoal.TomatoesCount:
                case LevelGoal.PizzaDoughCount:
                case LevelGoal.CutletsCount:
                case LevelGoal.BunsCount:
                case LevelGoal.SourCreamCount:
                case LevelGoal.CowCount:
                case LevelGoal.HorseCount:
                case LevelGoal.FoalCount:
                    _backgroundImage.sprite = _backgroundCollect;
                    break;
				// Gather goals, MoneyCount and BearGather use the make background.
				case LevelGoal.MoneyCount:
                case LevelGoal.BaconGather:
                case LevelGoal.EggGather:
                case LevelGoal.BaconAndEggsGather:
                case LevelGoal.CakeGather:
                case LevelGoal.CreamGather:
                case LevelGoal.PieGather:
                case LevelGoal.MilkGather:
                case LevelGoal.BurgerGather:
                case LevelGoal.CottageCheeseGather:
                case LevelGoal.CheeseGather:
                case LevelGoal.PizzaGather:
                case LevelGoal.LeavenGather:
                case LevelGoal.TomatoesGather:
                case LevelGoal.PizzaDoughGather:
                case LevelGoal.CutletsGather:
                case LevelGoal.BunsGather:
                case LevelGoal.SourCreamGather:
                    _backgroundImage.sprite = _backgroundMake;
                    break;
                case LevelGoal.BearGather:
                    _backgroundImage.sprite = _backgroundMake;
                    break;
                // A None goal keeps its current sprite; any type not listed here throws.
                case LevelGoal.None:
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        /// <summary>
        /// The texts change on every call; current 5 with target 5 marks the goal complete, and
        /// later values still at or above the target cause no further transition.
        /// </summary>
        public void UpdateGoal(int currentValue, int targetValue)
        {
            _goalIcon.enabled = true;
            _goalProgressText.text = $"{currentValue.ToKString()}";
            _goalTotalText.text = $"{targetValue.ToKString()}";

            bool newGoalComplete = currentValue >= targetValue;
            if (_goalComplete == newGoalComplete)
                return;

            _goalComplete = newGoalComplete;
            // The background is swapped inside the callback passed to Hide, and Show is called
            // after the swap.
            Hide(false, () =>
            {
                UpdateBackground();
                Show(false);
            });
        }

        public void Convert(Entity entity, EntityManager dstManager, GameObjectConversionSystem conversionSystem)
        {
        }

    }
}
