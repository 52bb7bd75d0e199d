/*
 * Shows one level goal on the briefing screen. SetGoal makes the content visible, then sorts the
 * goal type into a collect, make or catch group. That group sets the background sprite and a
 * localized label followed by " x" and the target value. Last, it sets the goal icon from the
 * injected GoalsIcons. The localization and icon services are injected by Zenject, and the sprites
 * and UI elements are set in the inspector.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Level.UI.Icons;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.Briefing
{
    public class BriefingGoal : MonoBehaviour
    {
        /// <summary>
        /// Zenject fills this field, not the inspector, so SetGoal needs the object to be injected
        /// before it is called.
        /// </summary>
        [Inject] private LocalizationProvider _localizationProvider;
        [Inject] private GoalsIcons _goalsIcons;
        [SerializeField] private GameObject _content;
        [SerializeField] private Image _goalIcon;
        [SerializeField] private Image _goalBackground;
        [SerializeField] private TextMeshProUGUI _goalDescription;
        /// <summary>
        /// Count goals use _backgroundCollect, while Gather goals, MoneyCount and BearGather all
        /// use _backgroundMake.
        /// </summary>
        [SerializeField] private Sprite _backgroundCollect;
        [SerializeField] private Sprite _backgroundMake;

        public void SetGoal(LevelGoalDescription goalDescription)
        {
            // This runs before the type is checked, so the content stays visible even when an
            // unlisted type throws below.
            _content.SetActive(true);

            switch (goalDescription.Type)
            {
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
                    // The text is the localized verb, then " x", then the target formatted by
                    // ToKString, all joined in that order.
                    _goalBackground.sprite = _backgroundCollect;
                    _goalDescription.text = _localizationProvider.GetString("ui_goal_collect") + " x" +
                                            goalDescription.TargetValue.ToKString();
                    break;
                // MoneyCount is grouped with the Gather goals despite its name, so it gets the
                // make background and the "ui_goal_make" text.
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
                    _goalBackground.sprite = _backgroundMake;
                    _goalDescription.text =
                        _localizationProvider.GetString("ui_goal_make") + " x" +
                        goalDescription.TargetValue.ToKString();
                    break;
                // This shares the make background but has its own "ui_goal_catch" text.
                case LevelGoal.BearGather:
                    _goalBackground.sprite = _backgroundMake;
                    _goalDescription.text =
                        _localizationProvider.GetString("ui_goal_catch") + " x" +
                        goalDescription.TargetValue.ToKString();
                    break;
                // None changes neither the background nor the text, so whatever a previous call or
                // the prefab set stays in place.
                case LevelGoal.None:
                    break;
                default:
                    // Any type not listed here throws, and the exception skips the icon assignment
                    // below.
                    throw new ArgumentOutOfRangeException();
            }

            // This runs for every listed type, None included, so GoalsIcons is asked for an icon
            // even when there is no goal.
            _goalIcon.sprite = _goalsIcons.GetGoalIcon(goalDescription.Type);
        }
    }
}
