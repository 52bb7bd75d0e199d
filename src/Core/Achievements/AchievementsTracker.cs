/*
 * Turns gameplay events into achievement grades saved in the active profile. CollectBear,
 * CollectGoods and CollectGoodsInTheAir feed per-level counters that CompleteLevel reads, so
 * ClearLevelStatistics must run when a level starts. CompleteLevel also updates saved level
 * tallies and scans saved level results. Every grade goes through CompleteAchievement, which saves
 * the profile, raises AchievementComplete and may grant the matching All grade.
 */
using System;
using System.Linq;
using FarmFrenzy.Core.Level;
using FarmFrenzy.Core.Level.Disasters;
using FarmFrenzy.Core.Profiles;
using UnityEngine;
using Zenject;

namespace FarmFrenzy.Core.Achievements
{
    public class AchievementsTracker
    {
        /// <summary>
        /// Supplies the active profile that every tally and grade is read from and saved to.
        /// </summary>
        [Inject]
        private ProfileProvider _profileProvider;

        /// <summary>
        /// Raised for each grade the profile accepts, after the profile has been saved.
        /// </summary>
        public event Action<Achievement, AchievementGrade> AchievementComplete;
        
        public void CompleteAchievement(Achievement achievement, AchievementGrade achievementGrade)
        {
            // The profile's answer controls everything below. When it returns false, nothing is
            // saved, no event fires and the All check is skipped. The nested All calls further
            // down pass through this same check.
            if (!_profileProvider.ActiveProfile.ProfileAchievements.CompleteAchievement(achievement, achievementGrade))
            {
                return;
            }
            
            _profileProvider.SaveActiveProfile();
            
            AchievementComplete?.Invoke(achievement, achievementGrade);

            // Counts are cumulative: a Gold achievement also counts as Silver and Bronze, and a
            // Silver one also counts as Bronze.
            var bronzeCount = 0;
            var silverCount = 0;
            var goldCount = 0;
            
            // Scans enum values from 0 through HorseHouse. For example, 9 achievements with 5 at
            // Gold and 4 at Silver give bronze 9, silver 9 and gold 5, so All Bronze and All
            // Silver are requested.
            for (var i = 0; i <= (int) Achievement.HorseHouse; ++i)
            {
                if (_profileProvider.ActiveProfile.ProfileAchievements.GetAchievementGrade((Achievement) i) == AchievementGrade.Bronze)
                {
                    bronzeCount++;
                }

                if (_profileProvider.ActiveProfile.ProfileAchievements.GetAchievementGrade((Achievement) i) == AchievementGrade.Silver)
                {
                    bronzeCount++;
                    silverCount++;
                }

                if (_profileProvider.ActiveProfile.ProfileAchievements.GetAchievementGrade((Achievement) i) == AchievementGrade.Gold)
                {
                    bronzeCount++;
                    silverCount++;
                    goldCount++;
                }
            }

            // Each tier is checked on its own, so one call can request several All grades.
            if (bronzeCount >= 9)
            {
                CompleteAchievement(Achievement.All, AchievementGrade.Bronze);
            }

            if (silverCount >= 9)
            {
                CompleteAchievement(Achievement.All, AchievementGrade.Silver);
            }

            if (goldCount >= 9)
            {
                CompleteAchievement(Achievement.All, AchievementGrade.Gold);
            }
        }

        /// <summary>
        /// Call this when a level ends, before ClearLevelStatistics resets the counters it reads.
        /// </summary>
        public void CompleteLevel(ILevelDescription levelDescription)
        {
            // A level counts toward Bears when it has at least one Bear disaster and no bear was
            // collected during it. The tally is saved before the thresholds 5, 10 and 15 are
            // checked, and reaching 15 requests all three grades.
            if (levelDescription.LevelDisasters.Count(d => d.Disaster == LevelDisasters.Bear) > 0 && _bearsCollected == 0)
            {
                _profileProvider.ActiveProfile.ProfileAchievements.LevelsWithBears++;
                _profileProvider.SaveActiveProfile();

                if (_profileProvider.ActiveProfile.ProfileAchievements.LevelsWithBears >= 5)
                {
                    CompleteAchievement(Achievement.Bears, AchievementGrade.Bronze);
                }

                if (_profileProvider.ActiveProfile.ProfileAchievements.LevelsWithBears >= 10)
                {
                    CompleteAchievement(Achievement.Bears, AchievementGrade.Silver);
                }
                
                if (_profileProvider.ActiveProfile.ProfileAchievements.LevelsWithBears >= 15)
                {
                    CompleteAchievement(Achievement.Bears, AchievementGrade.Gold);
                }
            }

            // Same pattern for Goods, counting levels in which no goods were collected.
            if (_goodsCollected == 0)
            {
                _profileProvider.ActiveProfile.ProfileAchievements.LevelsWithGoods++;
                _profileProvider.SaveActiveProfile();

                if (_profileProvider.ActiveProfile.ProfileAchievements.LevelsWithGoods >= 5)
                {
                    CompleteAchievement(Achievement.Goods, AchievementGrade.Bronze);
                }

                if (_profileProvider.ActiveProfile.ProfileAchievements.LevelsWithGoods >= 10)
                {
                    CompleteAchievement(Achievement.Goods, AchievementGrade.Silver);
                }

                if (_profileProvider.ActiveProfile.ProfileAchievements.LevelsWithGoods >= 15)
                {
                    CompleteAchievement(Achievement.Goods, AchievementGrade.Gold);
                }
            }

            var length = _profileProvider.ActiveProfile.ProfileLevels.LevelResults.Length;
            
            var completeCount = 0;
            var twoStarCount = 0;
            var threeStarCount = 0;
            var purpleStarCount = 0;
            
            // Each better result also counts toward every lower tier; any other LevelResult value
            // counts toward none.
            for (var i = 0; i < length; i++)
            {
                switch (_profileProvider.ActiveProfile.ProfileLevels.LevelResults[i])
                {
                    case LevelResult.PurpleStar:
                        purpleStarCount++;
                        threeStarCount++;
                        twoStarCount++;
                        completeCount++;
                        break;
                    
                    case LevelResult.ThreeStars:
                        threeStarCount++;
                        twoStarCount++;
                        completeCount++;
                        break;
                    
                    case LevelResult.TwoStars:
                        twoStarCount++;
                        completeCount++;
                        break;
                    
                    case LevelResult.Complete:
                        completeCount++;
                        break;
                }
            }

            // A Levels grade needs every entry in LevelResults to reach that tier. With an empty
            // array all counts equal 0, so all three grades are requested.
            if (completeCount == _profileProvider.ActiveProfile.ProfileLevels.LevelResults.Length)
            {
                CompleteAchievement(Achievement.Levels, AchievementGrade.Bronze);
            }
            
            if (twoStarCount == _profileProvider.ActiveProfile.ProfileLevels.LevelResults.Length)
            {
                CompleteAchievement(Achievement.Levels, AchievementGrade.Silver);
            }
            
            if (threeStarCount == _profileProvider.ActiveProfile.ProfileLevels.LevelResults.Length)
            {
                CompleteAchievement(Achievement.Levels, AchievementGrade.Gold);
            }
            
            // Time grades use exact equality, so a total of 11 purple stars requests no Time grade
            // in this call.
            if (purpleStarCount == 5)
            {
                CompleteAchievement(Achievement.Time, AchievementGrade.Bronze);
            }
            
            if (purpleStarCount == 10)
            {
                CompleteAchievement(Achievement.Time, AchievementGrade.Silver);
            }
            
            if (purpleStarCount == 15)
            {
                CompleteAchievement(Achievement.Time, AchievementGrade.Gold);
            }
        }

        /// <summary>
        /// Per-level counters held only in memory, not in the profile. CompleteLevel reads the bear
        /// and goods counts; ClearLevelStatistics zeroes all three.
        /// </summary>
        private int _bearsCollected;
        private int _goodsCollected;
        private int _goodsCollectedInTheAir;

        public void ClearLevelStatistics()
        {
            _bearsCollected = 0;
            _goodsCollected = 0;
            _goodsCollectedInTheAir = 0;
        }
        
        public void CollectBear()
        {
            _bearsCollected++;
        }
        
        /// <summary>
        /// Besides counting, each call writes the running count to the Unity error log.
        /// </summary>
        public void CollectGoods()
        {
            _goodsCollected++;
            Debug.LogError($"Product click. Count : {_goodsCollected}");
        }
        
        /// <summary>
        /// Thresholds are 5, 10 and 20 within a level, checked on every call. From 20 onward, each
        /// further call requests all three grades again.
        /// </summary>
        public void CollectGoodsInTheAir()
        {
            _goodsCollectedInTheAir++;

            if (_goodsCollectedInTheAir >= 5)
            {
                CompleteAchievement(Achievement.GoodInTheAir, AchievementGrade.Bronze);
            }

            if (_goodsCollectedInTheAir >= 10)
            {
                CompleteAchievement(Achievement.GoodInTheAir, AchievementGrade.Silver);
            }

            if (_goodsCollectedInTheAir >= 20)
            {
                CompleteAchievement(Achievement.GoodInTheAir, AchievementGrade.Gold);
            }
        }
    }
}
