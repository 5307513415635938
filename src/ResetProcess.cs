/*
 * Wipes the player's progress and then restarts into the game scene. When logged in, it sets every
 * cloud data key to null and sends the update. It deletes local prefs and the save file, waits for
 * the server reply, resets the player and reloads.
 */
using PlayFab.ClientModels;
using PlayFab;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using System.IO;
using Clicker;
using static Clicker.Core;

public class ResetProcess : MonoBehaviour {

	private IEnumerator Start() {
		bool wait = true;
		if(PlayFabClientAPI.IsClientLoggedIn()) {
			var dict = Player.GetDict();
			// The keys are copied first, because assigning into the dictionary while enumerating
			// its own Keys would throw.
			var keys = new ArrayList(dict.Keys);
			foreach(string key in keys) {
				dict[key] = null;
			}

			// Both the success and the error handler clear wait, so a failed request still lets
			// the reset finish.
			PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest() { Data = dict }, (result) => {
				wait = false;
			}, err => {
				wait = false;
			});
		} else {
			wait = false;
		}

		PlayerPrefs.DeleteAll();
		string path = Path.Combine(Application.persistentDataPath, "save");
		if(File.Exists(path)) {
			File.Delete(path);
		}

		// There is at least a one-second pause even when no request was sent.
		yield return new WaitForSeconds(1f);

		while(wait) {
			yield return null;
		}

		Player.DefaultStart();
		Player.CallOnChanged();

		yield return new WaitForSeconds(1);
		SceneManager.LoadScene(ScenesLoader.Game);
		UI.SetState(UIState.Game);
	}

}
