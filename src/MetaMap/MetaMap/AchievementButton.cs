/*
 * Shows a marker image on this button whenever the active profile's achievements flag
 * CheckAchievements is set, rechecked every frame.
 */
using FarmFrenzy.Core.Profiles;
using UnityEngine;
using UnityEngine.UI;
using Zenject;

namespace FarmFrenzy.MetaMap.MetaMap
{
	public class AchievementButton : MonoBehaviour
	{
		[Inject]
		private ProfileProvider _profileProvider;

		[SerializeField]
		private Image _mark;

		private void Update()
		{
			_mark.enabled = _profileProvider.ActiveProfile.ProfileAchievements.CheckAchievements;
		}
	}
}
