// Starts the game from the Loader scene, then runs one typed command a line until the input ends or the game quits.
using System;
using UnityEngine;

namespace Example
{
    public static class Program
    {
        public static void Main()
        {
            Host.Start();
            string line;
            while (!Engine.QuitRequested && (line = Console.ReadLine()) != null)
            {
                Host.Execute(line);
            }
        }
    }
}
