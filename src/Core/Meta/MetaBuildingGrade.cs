/*
 * Meta building grades 0 to 5; Grade0 is the default value.
 */
namespace FarmFrenzy.Core.Meta
{
    public enum MetaBuildingGrade
    {
        Grade0 = 0,
        Grade1 = 1,
        Grade2 = 2,
        Grade3 = 3,
        Grade4 = 4,
        Grade5 = 5
    }
}
