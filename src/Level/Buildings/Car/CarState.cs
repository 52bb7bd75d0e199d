/*
 * Car states Idle, Ride and Arrive, numbered 0 to 2.
 */
namespace FarmFrenzy.Level.Buildings.Car
{
    public enum CarState
    {
        Idle = 0,
        Ride,
        Arrive
    }
}
