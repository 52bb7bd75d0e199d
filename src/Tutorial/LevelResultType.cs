using FarmFrenzy.Core.Level;

namespace FarmFrenzy.Tutorial
{
    public static class LevelResultType
    {
        public const LevelResult OneStar = LevelResult.Complete;
    }
}
