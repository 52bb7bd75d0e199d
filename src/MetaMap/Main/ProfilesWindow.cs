/*
 * Lets the player pick, add and delete player profiles. Each row in _playerStrings is a Toggle
 * with a text child that holds a profile name. UpdateUI fills the rows with names in order, hides
 * the unused rows and turns on the active profile's toggle. Adding and deleting hide this window,
 * open a name or confirmation window, then call Show, which redraws the rows. Switching to another
 * profile, or deleting the active one, reloads the meta scene so it runs under the new profile.
 */
using FarmFrenzy.Common;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.Scenes;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.Main
{
    public class ProfilesWindow : GameWindow
    {
        [Inject] private ProfileProvider _profileProvider;
        [Inject] private Preloader _preloader;
        
        [SerializeField] private GameObject[] _playerStrings;
        [SerializeField] private Button _addPlayer;
        [SerializeField] private Button _deletePlayer;
        [SerializeField] private ToggleGroup _toggleGroup;
        [SerializeField] private PlayerNameWindow _playerNameWindow;
        [SerializeField] private ConfirmationWindow _confirmationWindow;
        
        public override void Show()
        {
            base.Show();
            
            UpdateUI();
        }

        public void UpdateUI()
        {
            var playerNames = _profileProvider.ProfileNames;
            // With 3 profiles and 4 rows, both buttons are enabled; with 4 profiles, Add is
            // disabled, and with 1 profile, Delete is disabled so at least one profile is kept.
            _addPlayer.interactable = playerNames.Count < _playerStrings.Length;
            _deletePlayer.interactable = playerNames.Count > 1;
            
            for (int i = 0; i < _playerStrings.Length; i++)
            {
                var playerString = _playerStrings[i];
                if (i < playerNames.Count)
                {
                    playerString.SetActive(true);
                    playerString.GetComponentInChildren<TextMeshProUGUI>().text = playerNames[i];
                    playerString.GetComponent<Toggle>().isOn = _profileProvider.ActiveProfileName == playerNames[i];
                }
                else
                {
                    // The toggle is turned off before the row is hidden, because
                    // DeleteSelectedPlayer checks isOn on every row, hidden ones included.
                    playerString.GetComponent<Toggle>().isOn = false;
                    playerString.SetActive(false);
                }
            }
        }

        public void AddPlayer()
        {
            Hide(false, () =>
            {
                // Opened with an empty name; the last callback reopens this window, which
                // refreshes the list.
                _playerNameWindow.ShowConfirmation("", null, () =>
                {
                    Show();
                });
            });
        }
        
        public void DeleteSelectedPlayer()
        {
            // The name is read from the label of the first toggled row; if no row is on, it stays
            // empty.
            string playerToDelete = "";
            foreach (var playerString in _playerStrings)
            {
                if (playerString.GetComponent<Toggle>().isOn)
                {
                    playerToDelete = playerString.GetComponentInChildren<TextMeshProUGUI>().text;
                    break;
                }
            }
            
            Hide(false, () =>
            {
                _confirmationWindow.ShowConfirmation("ui_delete_player", () =>
                {
                    // Deleting the active profile reloads the meta scene instead of reopening this
                    // window.
                    if (playerToDelete == _profileProvider.ActiveProfileName)
                    {
                        _profileProvider.DeleteProfile(playerToDelete);
                        _preloader.LoadMetaScene();
                        return;
                    }
                    
                    _profileProvider.DeleteProfile(playerToDelete);
                    Show();
                }, Show);
            });
        }

        public void ChangeSelectedPlayer()
        {
            // The first active toggle whose label differs from the active profile becomes the new
            // active profile and reloads the scene; if the toggle already matches, the window just
            // hides.
            foreach (var toggle in _toggleGroup.ActiveToggles())
            {
                if (toggle.GetComponentInChildren<TextMeshProUGUI>().text != _profileProvider.ActiveProfileName)
                {
                    _profileProvider.SetActiveProfile(toggle.GetComponentInChildren<TextMeshProUGUI>().text);
                    _preloader.LoadMetaScene();
                    return;
                }
            }
            
            Hide();
        }
    }
}
