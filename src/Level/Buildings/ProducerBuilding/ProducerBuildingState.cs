/*
 * Producer building states. None is -1, so a default value of 0 means Idle, not None.
 */
namespace FarmFrenzy.Level.Buildings.ProducerBuilding
{
    public enum ProducerBuildingState
    {
        None = -1,
        Idle = 0,
        Work = 1
    }
}
