/*
 * Builds the level-complete window and settles the level's rewards into the active profile when
 * the window is shown. It reads the finish time and the stored best result, shows the time,
 * diamonds and tape, and runs a star animation chain. It then grants diamonds and one level of
 * meta-building income. If the result beat the previous best, it also records the new result,
 * unlocks the next level, grants stars and saves the profile.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Configs;
using FarmFrenzy.Core.Achievements;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Level;
using FarmFrenzy.UI;
using TMPro;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.LevelUI.LevelComplete
{
    public class LevelCompleteWindow : GameWindow
    {
        [Inject] private AchievementsTracker _achievementsTracker;
        [Inject] private LocalizationProvider _localizationProvider;
        [Inject] private MetaConfig _metaConfig;
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private LevelState _levelState;
        [Inject] private ILevelDescription _levelDescription;
        [SerializeField] private TextMeshProUGUI _timeLabel;
        [SerializeField] private TextMeshProUGUI _diamondsLabel;
        [SerializeField] private TextMeshProUGUI _levelLabel;
        [SerializeField] private Image _tapeImage;
        [SerializeField] private Sprite[] _tapeSprites;
        [SerializeField] private GameUiElement[] _stars;
        private int _animalPrice;

        public override void Show()
        {
            var profile = _profileProvider.ActiveProfile;

            var time = _levelState.LevelTime;
            // SelectedLevel is zero-based, so index 0 is shown as day 1.
            _levelLabel.text = $"{_localizationProvider.GetString("ui_day")} {_profileProvider.ActiveProfile.ProfileLevels.SelectedLevel + 1}";
            _timeLabel.text = time.ToTimeString();

            var levelResult = _levelDescription.LevelTimeParameters.GetLevelResult(time);
            // Read before the new result is written below, so the diamond count and star
            // difference are measured against the old best.
            var prevLevelResult = profile.ProfileLevels.LevelResults[profile.ProfileLevels.SelectedLevel];

            var diamonds =
                _levelDescription.LevelTimeParameters.GetDiamondsCount(prevLevelResult, levelResult);
            _diamondsLabel.text = diamonds.ToKString();
            profile.ProfileWallet.Diamonds += diamonds;
            // Number of stars beyond a plain completion; it gates how far the star chain below
            // goes.
            var starsResult = (int) levelResult - (int) LevelResult.Complete;
            // Clamped to the last sprite, so a result above the sprite count reuses the final
            // tape. With 4 sprites and starsResult 5, index 3 is used.
            _tapeImage.sprite = _tapeSprites[math.min(starsResult, _tapeSprites.Length - 1)];

            // Each star starts only in the completion callback of the one before it. The window
            // appears first, then star 0, then up to three more while starsResult exceeds 0, 1 and
            // 2.
            Show(false, () =>
            {
                _stars[0].Show(false, () =>
                {
                    if (starsResult > 0)
                    {
                        _stars[1].Show(false, () =>
                        {
                            if (starsResult > 1)
                            {
                                _stars[2].Show(false, () =>
                                {
                                    if (starsResult > 2)
                                    {
                                        _stars[3].Show(false);
                                    }
                                });
                            }
                        });
                    }
                });
            });

            // This runs straight after the chain is set up, not after it finishes. Every star is
            // reset to hidden instantly so each one can animate in.
            foreach (var gameUiElement in _stars)
            {
                gameUiElement.Hide(true);
            }

            // Adds one level's income for each meta-building index to that building's uncollected
            // coins. Array position i is cast to the building enum.
            for (var i = 0; i < profile.ProfileUpgrades.MetaBuildingLevels.Length; i++)
            {
                var metaBuilding = (MetaBuilding) i;
                profile.ProfileWallet.UncollectedCoins[i] +=
                    _metaConfig.GetIncome(metaBuilding, 1, _profileProvider.ActiveProfile);
            }

            // The best result is stored only when it improves.
            if (levelResult > prevLevelResult)
                profile.ProfileLevels.LevelResults[profile.ProfileLevels.SelectedLevel] = levelResult;
            _achievementsTracker.CompleteLevel(_levelDescription);

            // From here on, the code runs only when this run beat the previous best.
            if (levelResult <= prevLevelResult)
                return;

            // The next level is unlocked only if it exists and is still None. A level that is
            // already unlocked or completed keeps its state.
            if (profile.ProfileLevels.SelectedLevel < profile.ProfileLevels.LevelResults.Length - 1 &&
                profile.ProfileLevels.LevelResults[profile.ProfileLevels.SelectedLevel + 1] == LevelResult.None)
            {
                profile.ProfileLevels.LevelResults[profile.ProfileLevels.SelectedLevel + 1] = LevelResult.Unlocked;
            }

            // A purple star is paid as one purple star plus a three-star result. The star count
            // below therefore never exceeds the three-star value.
            if (levelResult == LevelResult.PurpleStar)
            {
                profile.ProfileWallet.PurpleStars += 1;
                levelResult = LevelResult.ThreeStars;
            }

            // Stars grow by the enum distance between the old and new result. Replaying a level
            // cannot grant the same stars twice.
            profile.ProfileWallet.Stars += (int) levelResult - (int) prevLevelResult;

            _profileProvider.SaveActiveProfile();
        }
    }
}
