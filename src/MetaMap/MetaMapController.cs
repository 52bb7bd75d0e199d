/*
 * Drives the main menu and the meta map screen inside one scene. Awake hides every panel at once,
 * then Show picks the first screen from profile state: the main screen, the player name window, or
 * the calendar and meta map. MainToMeta and MetaToMain switch between the two screens with
 * animated hides, and the next screen appears in the hide callbacks. The static LoadFromMap flag
 * outlives scene loads, so the level, credits and achievements scenes the Preloader opens return
 * straight to the map. Escape handling in Update routes to ExitGame or MetaToMain depending on
 * which screen is up.
 */
using System;
using FarmFrenzy.Common;
using FarmFrenzy.Core;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Meta;
using FarmFrenzy.Core.Profiles;
using FarmFrenzy.MetaMap.MetaMap;
using FarmFrenzy.MetaMap.MetaMap.Calendar;
using FarmFrenzy.MetaMap.MetaMap.MainShop;
using FarmFrenzy.Scenes;
using FarmFrenzy.Tutorial;
using FarmFrenzy.UI;
using TMPro;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap
{
	public class MetaMapController : MonoBehaviour
	{
		/// <summary>
		/// Static, so it keeps its value across scene reloads; true means the player last left from
		/// the meta map, and Show reopens the map.
		/// </summary>
		public static bool LoadFromMap;

		[Inject]
		private LocalizationProvider _localizationProvider;

		[Inject]
		private ProfileProvider _profileProvider;

		[Inject]
		private Preloader _preloader;

		[SerializeField]
		private BlackRect _mainScreenRect;

		[SerializeField]
		private BlackRect _blackRect;

		[SerializeField]
		private GameUiElement _mainScreenTop;

		[SerializeField]
		private GameUiElement _mainScreenBottom;

		[SerializeField]
		private GameUiElement _metaScreenTop;

		[SerializeField]
		private GameUiElement _metaScreenBottom;

		[SerializeField]
		private GameUiElement _profilesWindow;

		[SerializeField]
		private GameUiElement _settingsWindow;

		[SerializeField]
		private GameUiElement _extrasWindow;

		[SerializeField]
		private GameUiElement _soundtrackWindow;

		[SerializeField]
		private GameUiElement _wallpapersWindow;

		[SerializeField]
		private PlayerNameWindow _newPlayerWindow;

		[SerializeField]
		private GameObject _shopButton;

		[SerializeField]
		private GameUiElement _guides;

		[FormerlySerializedAs("_metaUpgradeWindow")]
		[SerializeField]
		private MetaAnimalBuildingUpgradeWindow metaAnimalUpgradeWindow;

		[SerializeField]
		private MetaMainBuildingUpgradeWindow metaMainUpgradeWindow;

		[SerializeField]
		private MetaBuildingBuildWindow _metaBuildWindow;

		[SerializeField]
		private BuildingsUpgradeWindow _mainShopWindow;

		[SerializeField]
		private BuildingUpgradeDetailsWindow _buildingUpgradeDetailsWindow;

		[SerializeField]
		private ConfirmationWindow _confirmationWindow;

		[SerializeField]
		private ConfirmationWindow _confirmationExitWindow;

		[SerializeField]
		private GameUiElement _calendarWindow;

		public GameUiElement MetaScreenBottom => _metaScreenBottom;

		public GameObject ShopButton => _shopButton;

		public BuildingsUpgradeWindow MainShopWindow => _mainShopWindow;

		public BuildingUpgradeDetailsWindow BuildingUpgradeDetailsWindow => _buildingUpgradeDetailsWindow;

		public MetaAnimalBuildingUpgradeWindow MetaAnimalUpgradeWindow => metaAnimalUpgradeWindow;

		/// <summary>
		/// Every panel starts hidden without animation so that Show alone decides what appears
		/// first.
		/// </summary>
		private void Awake()
		{
			_guides.Hide(immediate: true);
			_buildingUpgradeDetailsWindow.Hide(immediate: true);
			_mainScreenRect.Hide(immediate: true);
			_profilesWindow.Hide(immediate: true);
			_settingsWindow.Hide(immediate: true);
			_newPlayerWindow.Hide(immediate: true);
			_blackRect.Hide(immediate: true);
			metaAnimalUpgradeWindow.Hide(immediate: true);
			metaMainUpgradeWindow.Hide(immediate: true);
			_metaBuildWindow.Hide(immediate: true);
			_mainShopWindow.Hide(immediate: true);
			_confirmationWindow.Hide(immediate: true);
			_confirmationExitWindow.Hide(immediate: true);
			_calendarWindow.Hide(immediate: true);
			_mainScreenTop.Hide(immediate: true);
			_mainScreenBottom.Hide(immediate: true);
			_metaScreenTop.Hide(immediate: true);
			_metaScreenBottom.Hide(immediate: true);
			_extrasWindow.Hide(immediate: true);
			_soundtrackWindow.Hide(immediate: true);
			_wallpapersWindow.Hide(immediate: true);
			// When the scene came through the preloader, showing waits until the preloader
			// finishes its completion actions; otherwise the screen is shown at once.
			if (_preloader.SceneLoadedFromPreloader)
			{
				_preloader.OnCompleteActions += Show;
			}
			else
			{
				Show();
			}
		}

		/// <summary>
		/// The first branch needs LoadFromMap and level result 0 unlocked. Level result 3 still
		/// locked means the calendar is shown alone, without the meta map bars.
		/// </summary>
		private void Show()
		{
			if (LoadFromMap && _profileProvider.ActiveProfile.ProfileLevels.LevelResults[0] != LevelResult.Locked)
			{
				if (_profileProvider.ActiveProfile.ProfileLevels.LevelResults[3] == LevelResult.Locked)
				{
					_calendarWindow.Show(false, null);
					return;
				}
				// Moves the calendar earlier than the black rect in sibling order, so the black
				// rect draws over it. The calendar's own BlackRect is cleared and its escape
				// button is hidden, because here the calendar is part of the map rather than a
				// separate window.
				_calendarWindow.transform.SetSiblingIndex(_blackRect.transform.GetSiblingIndex() - 1);
				(_calendarWindow as CalendarWindow).BlackRect = null;
				_calendarWindow.Show(false, null);
				_calendarWindow.GetComponentInChildren<EscapeButton>(true).gameObject.SetActive(value: false);
				_metaScreenTop.Show(false, null);
				_metaScreenBottom.Show(false, null);
			}
			else if (string.IsNullOrEmpty(_profileProvider.ActiveProfileName) || _profileProvider.CurrentProfileCorrupted)
			{
				_newPlayerWindow.ShowConfirmation(_profileProvider.CurrentProfileCorrupted ? ("\"" + _profileProvider.CorruptedProfileName + "\" " + _localizationProvider.GetString("ui_profile_corrupt")) : _localizationProvider.GetString("ui_enter_name"), delegate
				{
					_mainScreenRect.Show(false, null);
					_mainScreenTop.Show(false, null);
					_mainScreenBottom.Show(false, null);
				}, delegate
				{
					_mainScreenRect.Show(false, null);
					_mainScreenTop.Show(false, null);
					_mainScreenBottom.Show(false, null);
				});
			}
			else
			{
				_mainScreenRect.Show(false, null);
				_mainScreenTop.Show(false, null);
				_mainScreenBottom.Show(false, null);
			}
		}

		public void ShowNewPlayer()
		{
			_newPlayerWindow.Show();
		}

		/// <summary>
		/// Level result 0 still locked means the player goes straight into the level scene.
		/// LoadFromMap is already true then, so returning from that level opens the map.
		/// </summary>
		public void MainToMeta()
		{
			LoadFromMap = true;
			if (_profileProvider.ActiveProfile.ProfileLevels.LevelResults[0] == LevelResult.Locked)
			{
				PlayLevel();
				return;
			}
			// The map appears only after the main top bar finishes hiding, since it is built in
			// that hide's callback. It uses the same level result 3 split as Show.
			_mainScreenTop.Hide(immediate: false, delegate
			{
				if (_profileProvider.ActiveProfile.ProfileLevels.LevelResults[3] == LevelResult.Locked)
				{
					_calendarWindow.Show(false, null);
				}
				else
				{
					_calendarWindow.transform.SetSiblingIndex(_blackRect.transform.GetSiblingIndex() - 1);
					(_calendarWindow as CalendarWindow).BlackRect = null;
					_calendarWindow.Show(false, null);
					_calendarWindow.GetComponentInChildren<EscapeButton>(true).gameObject.SetActive(value: false);
					_metaScreenTop.Show(false, null);
					_metaScreenBottom.Show(false, null);
				}
			});
			_mainScreenBottom.Hide(immediate: false, null);
			_mainScreenRect.Hide(immediate: false, null);
		}

		public void ExitGame()
		{
			_confirmationExitWindow.ShowConfirmation("ui_exit_game", delegate
			{
				Application.Quit();
			}, delegate
			{
			});
		}

		public void ExitMeta()
		{
			MetaToMain();
		}

		public void PlayLevel()
		{
			_preloader.LoadLevelScene();
		}

		public void ShowCredits()
		{
			_preloader.LoadCreditsScene();
		}

		public void HideGuides()
		{
			_guides.Hide(immediate: false, delegate
			{
				_extrasWindow.Show(false, null);
			});
		}

		/// <summary>
		/// A building level of 0 means it is not built yet, so the build window opens. Built duck,
		/// pig, cow and horse houses use the animal upgrade window, and any other built building
		/// uses the main upgrade window.
		/// </summary>
		public void ShowBuildingInfo(MetaBuilding metaBuildingType)
		{
			if (_profileProvider.ActiveProfile.ProfileUpgrades.MetaBuildingLevels.GetValue(metaBuildingType) == 0)
			{
				_metaBuildWindow.Show(metaBuildingType);
			}
			else if (metaBuildingType == MetaBuilding.DuckHouse || metaBuildingType == MetaBuilding.PigHouse || metaBuildingType == MetaBuilding.CowHouse || metaBuildingType == MetaBuilding.HorseHouse)
			{
				metaAnimalUpgradeWindow.Show(metaBuildingType);
			}
			else
			{
				metaMainUpgradeWindow.Show(metaBuildingType);
			}
		}

		public void ShowAchievements()
		{
			_preloader.LoadAchievementsScene();
		}

		/// <summary>
		/// Reacts on key release and ignores Escape while the black rect is shown. On the main
		/// screen Escape asks to quit; on the map it goes back to the main screen only when
		/// TutorialWindow.Instance has no current tutorial.
		/// </summary>
		private void Update()
		{
			if (!Input.GetKeyUp(KeyCode.Escape) || _blackRect.Shown)
			{
				return;
			}
			if (_mainScreenRect.Shown)
			{
				ExitGame();
			}
			else if (TutorialWindow.Instance.CurrentTutorial == null)
			{
				ExitMeta();
			}
		}

		/// <summary>
		/// The main screen is shown from the hide callback of whichever element is actually
		/// visible. When level result 3 is locked, only the calendar was shown, so its hide drives
		/// the switch; otherwise the meta top bar does, and the calendar is hidden separately.
		/// </summary>
		public void MetaToMain()
		{
			LoadFromMap = false;
			Action callback = delegate
			{
				_mainScreenRect.Show(false, null);
				_mainScreenTop.Show(false, null);
				_mainScreenBottom.Show(false, null);
			};
			GameUiElement gameUiElement = ((_profileProvider.ActiveProfile.ProfileLevels.LevelResults[3] == LevelResult.Locked) ? _calendarWindow : _metaScreenTop);
			gameUiElement.Hide(immediate: false, callback);
			if (gameUiElement != _calendarWindow)
			{
				_calendarWindow.Hide(immediate: false, null);
			}
			_metaScreenBottom.Hide(immediate: false, null);
		}
	}
}
