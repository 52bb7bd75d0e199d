namespace FarmFrenzy.Tutorial
{
    public enum TutorialSteps
    {
		Level1 = 0,
		Level2 = 1,
		Level3 = 2,
		Level4 = 3,
		Level5 = 4,
		Level6 = 5,
		Level7 = 6,
		Level8 = 7,
		Level9 = 8,
		Level13 = 9,
        Level16 = 10,
        Level19 = 11,
        Level22 = 12,
        Level25 = 13,
        Level28 = 14,
        Level31 = 15,
        Meta110 = 16,
        Meta1 = 17,
        Meta2 = 18,
        Meta3 = 19,
        Meta4 = 20,
        Meta5 = 21,
        Meta6 = 22,
        Level23 = 23,
        Meta25 = 24,
        Meta36 = 25,
        Meta30 = 26,
        Meta42 = 27,
        Meta48 = 28,
        Meta56 = 29,
        Meta62 = 30,
        PurpleStars = 31,
        Meta90 = 32
    }
}
