/*
 * Loads a scene asynchronously in a coroutine and invokes the given callback once loading and
 * activation have finished.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ScenesLoader : MonoBehaviour {

    public const string First = "First";
    public const string Preload = "Preload";
    public const string Game = "Game";

    public void LoadScene(string name, OnSceneLoaded callback) {
        StartCoroutine(loadScene(name, callback));
    }

    private IEnumerator loadScene(string name, OnSceneLoaded callback) {
        AsyncOperation op = SceneManager.LoadSceneAsync(name);

        // With activation allowed, the operation finishes only after the new scene is active, so
        // the callback sees the loaded scene.
        op.allowSceneActivation = true;

        yield return op;

        callback();
    }
}
