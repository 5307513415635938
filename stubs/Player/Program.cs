// The start command: boots the game in the stand-in player and runs the commands typed on stdin.
using System;

namespace StandInPlayer
{
    public static class Program
    {
        public static void Main()
        {
            var session = Session.Boot(Console.Out);
            string line;
            while (!session.Quit && (line = Console.ReadLine()) != null)
                session.Run(line);
        }
    }
}
