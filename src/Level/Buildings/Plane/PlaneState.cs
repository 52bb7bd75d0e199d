/*
 * Plane states, numbered from Idle (0) to AwaitAnimationEnd (3).
 */
namespace FarmFrenzy.Level.Buildings.Plane
{
    public enum PlaneState
    {
        Idle = 0,
        Flight = 1,
        Arrive = 2,
        AwaitAnimationEnd = 3
    }
}
