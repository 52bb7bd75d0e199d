// The start: does the Unity player's part for the game's scripts. It grows as the files of src/ come into the build.
using System;

namespace FarmFrenzy.Host
{
    public static class Program
    {
        public static int Main(string[] args)
        {
            Console.WriteLine("Farm Frenzy host: the game's scripts do not build whole yet; nothing to start.");
            return 0;
        }
    }
}
