using FarmFrenzy.Core.Level;

namespace FarmFrenzy.Tutorial
{
    public static class StarsState
    {
        public const LevelResult Two = LevelResult.TwoStars;
    }
}
