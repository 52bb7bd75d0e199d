/*
 * Bear states: FindTarget and Walk are 0 and 1, and the rest follow implicitly up to Appear at 5.
 */
namespace FarmFrenzy.Level.Animals.Wild.Bear
{
    public enum BearState
    {
        FindTarget = 0,
        Walk = 1,
        Caged,
        DestroyCage,
        Fear,
        Appear,
    }
}
