/*
 * Level outcomes in order of progress; None and NotPassed are aliases of Locked (0).
 */
namespace FarmFrenzy.Core.Level
{
    public enum LevelResult
    {
        Locked = 0,
        Unlocked,
        Complete,
        TwoStars,
        ThreeStars,
        PurpleStar,
        None = Locked,
        NotPassed = Locked
    }
}
