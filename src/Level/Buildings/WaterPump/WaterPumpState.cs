/*
 * Water pump states: Idle is 0 and Work is 1.
 */
namespace FarmFrenzy.Level.Buildings.WaterPump
{
    public enum WaterPumpState
    {
        Idle = 0,
        Work = 1
    }
}
