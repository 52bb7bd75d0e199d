/*
 * Achievement tiers: None is 0, then Bronze, Silver and Gold are 1, 2 and 3.
 */
namespace FarmFrenzy.Core.Achievements
{
    public enum AchievementGrade
    {
        None = 0,
        Bronze,
        Silver,
        Gold
    }
}
