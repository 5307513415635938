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
            UnityEngine.Random.InitState(7);
            session.Frames(frames);
            return session;
        }

        /// <summary>A started game past the consent popup, with the tutorial done and no popup open.</summary>
        public static Session Play(string dataPath = null, bool offline = true)
        {
            var session = Start(dataPath, offline, frames: 90);
            session.Run("click UICore/gdpr/okBtn");
            GameManager.tutorialState = TutorialState.Complete;
            session.Frames(20);
            return session;
        }

        /// <summary>A creature placed where the test wants it, out of its box.</summary>
        public static CreatureView Creature(int id, float x, float y)
        {
            GameManager.gameController.AddCreature(id, new UnityEngine.Vector3(x, y, 0), false, false);
            return GameManager.gameView.creatureViews[GameManager.gameView.creatureViews.Count - 1];
        }

        /// <summary>The NAME#K by which the player's commands reach this object.</summary>
        public static string Spec(UnityEngine.Component c)
        {
            for (int k = 1; ; k++)
            {
                var found = Session.Find(c.name + "#" + k);
                if (found == null) return null;
                if (found == c.gameObject) return c.name + "#" + k;
            }
        }
    }
}
