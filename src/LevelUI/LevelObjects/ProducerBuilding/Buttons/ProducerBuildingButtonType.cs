/*
 * Producer building buttons Primary, Secondary and Upgrade, numbered 0 to 2.
 */
namespace FarmFrenzy.LevelUI.LevelObjects.ProducerBuilding.Buttons
{
    public enum ProducerBuildingButtonType
    {
        Primary = 0,
        Secondary = 1,
        Upgrade = 2,
    }
}
