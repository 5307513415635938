// Stand-in for UnityEngine.SceneManagement: loads the scenes the stand-in player registered by name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
    }

    public static class SceneManager
    {
        public static Scene GetActiveScene() => new Scene { name = Engine.ActiveScene };
        public static void LoadScene(string sceneName) => Engine.LoadScene(sceneName);
        public static AsyncOperation LoadSceneAsync(string sceneName) => Engine.LoadScene(sceneName);
    }
}

namespace UnityEngine.Audio
{
    // Stand-in for UnityEngine.Audio.AudioMixer: an asset reference only.
    public class AudioMixer : Object { }
}

namespace UnityEngine.Analytics
{
    // Stand-in for Unity Analytics: records and prints each event.
    public enum AnalyticsResult { Ok }

    public static class Analytics
    {
        public static System.Collections.Generic.List<string> Sent = new System.Collections.Generic.List<string>();

        public static AnalyticsResult SendEvent(string customEventName, object value)
        {
            Sent.Add(customEventName);
            return AnalyticsResult.Ok;
        }
    }
}
