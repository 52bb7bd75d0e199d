using Xunit;

namespace FarmFrenzy.Tests
{
    // The tests that build the game's pieces in this process share Unity's static state (the default World, the live
    // objects, the player loop), so they run one at a time; the job tests, each in a host process of its own, run beside them.
    [CollectionDefinition(Name)]
    public class UnityCollection
    {
        /// <summary>
        /// Test classes join this serial group by naming this string in [Collection].
        /// </summary>
        public const string Name = "Unity";
    }
}
