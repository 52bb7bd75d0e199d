/*
 * Level guide window. At Awake it builds one button per level in the injected list, and each
 * button shows that level's screenshot, localized guide text and number. Opening the window
 * selects the profile's chosen level at the end of the frame.
 */
using System.Collections;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Profiles;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.UI {
    public class Guide : GameWindow {
        [Inject] private LocalizationProvider _localizationProvider;
        [Inject] private LevelsList _levelsList;
        [Inject] private ProfileProvider _profileProvider;

        [SerializeField] private Sprite[] _screens;
        [SerializeField] private Image _screen;

        [SerializeField] private TextMeshProUGUI _guide;

        [SerializeField] private TextMeshProUGUI _selecetdLevel;

        [SerializeField] private Transform _levelsContent;
        [SerializeField] private GameObject _levelPrefab;

        [SerializeField] private ScrollRect _guideScrollRect;
        [SerializeField] private ScrollRect _levelsScrollRect;

        private Button[] _levelButtons;

        private void Awake() {
            _levelButtons = new Button[_levelsList.LevelsCount];

            for (var i = 0; i < _levelsList.LevelsCount; ++i) {
                var button = Instantiate(_levelPrefab, _levelsContent).GetComponent<Button>();
                // Captions read as the localized day word plus a 1-based number, so index 0 shows
                // as day 1.
                button.GetComponent<TextMeshProUGUI>().text = $"{_localizationProvider.GetString("ui_day")} {i + 1}";
                // Copied into a local so each listener captures its own index; the loop variable
                // is shared by all iterations.
                var levelIndex = i;
                button.onClick.AddListener(() => ShowLevel(levelIndex));
                _levelButtons[i] = button;
            }
        }

        public override void Show() {
            base.Show();
            var selectedLevel = _profileProvider.ActiveProfile.ProfileLevels.SelectedLevel;
            StartCoroutine(DelayedShow(selectedLevel));
        }

        private IEnumerator DelayedShow(int selectedLevel) {
            // The level is applied at the end of the frame in which the window was activated, not
            // inside Show.
            yield return new WaitForEndOfFrame();
            ShowLevel(selectedLevel);
        }

        private void ShowLevel(int levelIndex) {
            foreach (var levelButton in _levelButtons) {
                levelButton.interactable = true;
            }

            // The divisor is the button count minus 7: with 27 buttons, index 0 gives 1 (the top)
            // and index 10 gives 1 - 10/20 = 0.5.
            _levelsScrollRect.verticalNormalizedPosition = 1 - levelIndex / (_levelButtons.Length - 7f);

            // Disabling the chosen button marks it as selected; every other button was re-enabled
            // above.
            _levelButtons[levelIndex].interactable = false;

            _screen.sprite = _screens[levelIndex];
            // Guide keys are 1-based, so index 2 reads guide_lvl_3.
            _guide.text = _localizationProvider.GetString($"guide_lvl_{levelIndex + 1}").Replace("\\n", "\n");
            _selecetdLevel.text = (levelIndex + 1).ToString();
            _guideScrollRect.verticalNormalizedPosition = 1f;
        }
    }
}
