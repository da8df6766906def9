// Starts the game from the Loader scene, then runs one typed command a line until the input ends.
using System;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            string line;
            while ((line = Console.ReadLine()) != null)
            {
                Host.Execute(line);
            }
        }
    }
}
