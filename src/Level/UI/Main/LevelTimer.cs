/*
 * HUD countdown for the level's time thresholds: TimeDeveloper, then Time3, then Time2. It counts
 * down to the nearest threshold not yet passed and hides star icons as each one passes. Once Time2
 * is passed it hides itself and stops updating.
 */
using System;
using FarmFrenzy.Core.Level;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Level.UI.Main
{
    public class LevelTimer : GameUiElement
    {
        [SerializeField]
        private GameUiElement _stars;
        [SerializeField]
        private GameUiElement _purpleStar;    
        [SerializeField]
        private GameUiElement _star3;    
        [SerializeField]
        private TextMeshProUGUI _label;

        /// <summary>
        /// One-way flags: once set they stay set, so each hide or show transition happens only
        /// once.
        /// </summary>
        private bool _starPurpleDisabled;
        private bool _star3Disabled;
        private bool _timerDisabled;

        private LevelState _levelState;
        private ILevelDescription _levelDescription;

        [Inject]
        public void Init(LevelState levelState, ILevelDescription levelDescription)
        {
            _levelState = levelState;
            _levelDescription = levelDescription;
        }

        /// <summary>
        /// Starting state: the timer, third star and purple star are shown, and the star group is
        /// hidden until the purple stage ends.
        /// </summary>
        private void Awake()
        {
            Show(true);
            _star3.Show(true);
            _stars.Hide(true);
            _purpleStar.Show(true);
        }

        private void Update()
        {
            var levelTime = _levelState.LevelTime;
            
            // Example with TimeDeveloper 60, Time3 120 and Time2 180: at levelTime 90 this branch
            // fails, the next one runs, and the label shows 00:30.
            if (!_timerDisabled && !_starPurpleDisabled && levelTime < _levelDescription.LevelTimeParameters.TimeDeveloper)
            {
                var timeSpan = TimeSpan.FromSeconds(_levelDescription.LevelTimeParameters.TimeDeveloper - levelTime);
                // The "mm" format holds only the minutes part, so remaining times of an hour or
                // more lose their hours.
                _label.text = timeSpan.ToString(@"mm\:ss");
            }
            else if (!_timerDisabled && !_star3Disabled && levelTime < _levelDescription.LevelTimeParameters.Time3)
            {
                // The first frame in the Time3 stage swaps the purple star for the regular star
                // group.
                if (!_starPurpleDisabled)
                {
                    _starPurpleDisabled = true;
                    _purpleStar.Hide();
                    _stars.Show();
                }

                var timeSpan = TimeSpan.FromSeconds(_levelDescription.LevelTimeParameters.Time3 - levelTime);
                _label.text = timeSpan.ToString(@"mm\:ss");
            }
            else if (!_timerDisabled && levelTime < _levelDescription.LevelTimeParameters.Time2)
            {                
                // The first frame in the Time2 stage hides the third star.
                if (!_star3Disabled)
                {
                    _star3Disabled = true;
                    _star3.Hide();
                }

                var timeSpan = TimeSpan.FromSeconds(_levelDescription.LevelTimeParameters.Time2 - levelTime);
                _label.text = timeSpan.ToString(@"mm\:ss");
            }
            else if (!_timerDisabled)
            {
                Hide();
                _timerDisabled = true;
            }
        }
    }
}
