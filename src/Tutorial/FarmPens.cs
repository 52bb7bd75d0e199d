using FarmFrenzy.Core.Level.Animals;

namespace FarmFrenzy.Tutorial
{
    public static class FarmPens
    {
        public const LevelAnimal Chicken = LevelAnimal.Duck;
    }
}
