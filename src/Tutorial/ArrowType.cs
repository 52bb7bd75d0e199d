/*
 * Tutorial arrow directions. None is -1, so a default value of 0 means Down.
 */
namespace FarmFrenzy.Tutorial
{
    public enum ArrowType
    {
        None = -1, 
        Down = 0, 
        Up = 1
    }
}
