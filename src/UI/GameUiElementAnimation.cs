/*
 * UI element animation kinds: four slides, then scale, colour and size, numbered 0 to 6.
 */
namespace FarmFrenzy.UI
{
    public enum GameUiElementAnimation
    {
        SlideUp = 0, 
        SlideDown = 1, 
        SlideLeft = 2, 
        SlideRight = 3, 
        Scale = 4,
        Color = 5, 
        Size = 6,
	}
}
