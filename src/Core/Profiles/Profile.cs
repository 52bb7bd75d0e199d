/*
 * Root of one player's saved state, grouping level progress, upgrades, wallet, settings,
 * achievements and tutorials. ProfileProvider writes this whole object graph to disk with
 * BinaryFormatter, so every nested type must stay serializable. New profiles start from
 * StartProfile's instance.
 */
using System;
using GameOn.EnumedArray;
using UnityEngine;

namespace FarmFrenzy.Core.Profiles
{
    [Serializable]
    public class Profile
    {
        [SerializeField] private string _profileName;
        [SerializeField] private ProfileLevels _profileLevels;
        [SerializeField] private ProfileUpgrades _profileUpgrades;
        [SerializeField] private ProfileWallet _profileWallet;
        [SerializeField] private ProfileApplicationSettings _profileApplicationSettings;
        [SerializeField] private ProfileAchievements _profileAchievements;
        [SerializeField] private ProfileTutorials _tutorials;
        
        /// <summary>
        /// The only settable member; ProfileProvider uses it as the save file name, so changing it
        /// sends later saves to another file.
        /// </summary>
        public string ProfileName
        {
            get => _profileName;
            set => _profileName = value;
        }

        public ProfileLevels ProfileLevels => _profileLevels;

        public ProfileUpgrades ProfileUpgrades => _profileUpgrades;

        public ProfileWallet ProfileWallet => _profileWallet;

        public ProfileApplicationSettings ProfileApplicationSettings => _profileApplicationSettings;

        public ProfileTutorials Tutorials => _tutorials;

        public ProfileAchievements ProfileAchievements => _profileAchievements;
    }
}
