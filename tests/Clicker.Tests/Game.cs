using System;
using System.IO;
using StandInPlayer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Clicker.Tests
{
    /// <summary>Boots the game in the stand-in player, as the start command does, on a data folder of its own.</summary>
    public static class Game
    {
        public static string NewDataPath()
        {
            var path = Path.Combine(Path.GetTempPath(), "clicker-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(path);
            return path;
        }

        public static Session Start(string dataPath = null, bool offline = false, string language = "English", int frames = 60)
        {
            Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dataPath ?? NewDataPath());
            Environment.SetEnvironmentVariable("PLAYFAB_OFFLINE", offline ? "1" : null);
            Environment.SetEnvironmentVariable("SYSTEM_LANGUAGE", language);
            var session = Session.Boot(TextWriter.Null);
            session.Frames(frames);
            return session;
        }
    }
}
