public delegate void OnSceneLoaded();
