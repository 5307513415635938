// Stand-in for the Facebook SDK (Facebook.Unity): Init succeeds on a later frame; each call is
// recorded and printed.
using System.Collections.Generic;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();
    public delegate void HideUnityDelegate(bool isUnityShown);

    public static class FB
    {
        public static List<string> Calls = new List<string>();
        public static bool IsInitialized { get; private set; }
        public static string AppId => "FACEBOOK_APP_ID";

        public static void Init(InitDelegate onInitComplete, HideUnityDelegate onHideUnity = null)
        {
            Record("Init");
            Engine.Post(() =>
            {
                IsInitialized = true;
                onInitComplete?.Invoke();
            });
        }

        public static void ActivateApp() => Record("ActivateApp");

        private static void Record(string call)
        {
            Calls.Add(call);
            Debug.Log("Facebook: " + call);
        }
    }
}
