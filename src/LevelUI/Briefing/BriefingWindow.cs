/*
 * Briefing window shown before a level. Show fills in the day number, the weather icon, the goals,
 * the cumulative diamond rewards and the two time targets from the level description. Hiding it
 * before the level has started plays the hide animation and then starts the level and shows the
 * level UI; later hides just close it.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.LevelUI.Briefing
{
	public class BriefingWindow : GameWindow
	{
		[Inject] private LocalizationProvider _localizationProvider;
		[Inject] private LevelState _levelState;
		[Inject] private ProfileProvider _profileProvider;
		[Inject] private ILevelDescription _levelDescription;

		[SerializeField] private LevelUiController _levelUiController;

		[SerializeField] private TextMeshProUGUI _levelLabel;
		[SerializeField] private BriefingGoal[] _goals;
		[SerializeField] private GameObject[] _weatherIcons;
		[SerializeField] private TextMeshProUGUI _diamonds1;
		[SerializeField] private TextMeshProUGUI _diamonds2;
		[SerializeField] private TextMeshProUGUI _diamonds3;
		[SerializeField] private TextMeshProUGUI _time2;
		[SerializeField] private TextMeshProUGUI _time3;
		
		public override void Show(bool immediate, Action callback = null)
		{
			base.Show(immediate, callback);
			// The selected level index is zero-based, so index 0 is shown as day 1.
			_levelLabel.text = $"{_localizationProvider.GetString("ui_day")} {_profileProvider.ActiveProfile.ProfileLevels.SelectedLevel + 1}";
			// There is one icon per LevelWeather value, indexed by its integer value.
			_weatherIcons[(int) _levelDescription.LevelWeather].SetActive(true);
			int i = 0;
			// Goals fill the widgets in order, so a level may have at most as many goals as _goals
			// holds.
			foreach (var levelGoal in _levelDescription.LevelGoals)
			{
				_goals[i].SetGoal(levelGoal);
				i++;
			}

			var d1 = _levelDescription.LevelTimeParameters.GetDiamondsCount(LevelResult.Complete);
			var d2 = _levelDescription.LevelTimeParameters.GetDiamondsCount(LevelResult.TwoStars);
			var d3 = _levelDescription.LevelTimeParameters.GetDiamondsCount(LevelResult.ThreeStars);

			_diamonds1.text = d1.ToString();
			// Each tier shows the total earned up to that tier: rewards of 5, 3 and 2 read 5, 8
			// and 10.
			_diamonds2.text = (d1 + d2).ToString();
			_diamonds3.text = (d1 + d2 + d3).ToString();

			var time2 = TimeSpan.FromSeconds(_levelDescription.LevelTimeParameters.Time2);
			var time3 = TimeSpan.FromSeconds(_levelDescription.LevelTimeParameters.Time3);
			
			// Times are shown as minutes and seconds, so a Time2 of 150 seconds reads 02:30.
			_time2.text = time2.ToString("mm':'ss");
			_time3.text = time3.ToString("mm':'ss");
		}

		public override void Hide()
		{
			if (_levelState.Started)
			{
				base.Hide();
			}
			else
			{
				Hide(immediate: false, () =>
				{
					_levelState.StartLevel();
					_levelUiController.ShowUi();
				});
			}
		}
	}
}
