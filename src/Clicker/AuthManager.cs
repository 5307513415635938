/*
 * Signs in to PlayFab with the Android device ID, then pulls the player's cloud save and the
 * title's remote settings, and writes progress both to the cloud and to a local JSON file.
 * Authenticate starts the chain. On success the user-data load and the title-data load run side by
 * side, and only the user-data result raises OnAuthComplete. Cloud data replaces local progress
 * only when its Version is higher, and LoadLocal has already filled Core.Player from disk by then.
 * SavePlayerData reports its outcome through savePlayerDataRequest and savePlayerDataInProgress on
 * Core.Instance, and every call also rewrites the local file.
 */
using Clicker;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections.Generic;
using System.IO;
using Swensen;
using UnityEngine;

namespace Clicker
{
    public class AuthManager : MonoBehaviour
    {
        /// <summary>
        /// Raised once per sign-in attempt. It is true when user data was loaded and applied, and
        /// false on a login error, a fetch error, or a null result or Data. Core subscribes before
        /// calling Authenticate and unsubscribes inside its own handler.
        /// </summary>
        public OnAuthComplete OnAuthComplete;
        public string PlayFabUserId;

        /// <summary>
        /// Shared by every save request in flight. It is reset when a request is sent and set by
        /// any request that fails, so a success arriving after another request's failure still
        /// leaves savePlayerDataRequest set.
        /// </summary>
        private bool saveIssues;

        public void Authenticate()
        {
            // CreateAccount makes the first login on a device register a new PlayFab account tied
            // to the device ID, so later launches on the same device reach the same account.
            var request = new LoginWithAndroidDeviceIDRequest {
                CreateAccount = true,
                AndroidDeviceId = SystemInfo.deviceUniqueIdentifier
            };
            PlayFabClientAPI.LoginWithAndroidDeviceID(request, result => {
                PlayFabUserId = result.PlayFabId;
                onLoginSuccess();
            }, error => {
                onLoginError(error);
            });
        }

        public void SavePlayerData()
        {
            // Without a logged-in client nothing goes to the cloud, and the request flag is left
            // true so the next periodic save tries again.
            if (PlayFabClientAPI.IsClientLoggedIn()) {
                var data = Core.Player.GetDict();

                saveIssues = false;
                // The callbacks arrive later. Both branches clear savePlayerDataInProgress, and
                // only a clean success clears savePlayerDataRequest.
                PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest() { Data = data },
                    result => {
                        Debug.Log("Successfully updated user data");
                        if (saveIssues) {
                            Core.Instance.savePlayerDataRequest = true;
                            Core.Instance.savePlayerDataInProgress = false;
                        } else {
                            Core.Instance.savePlayerDataRequest = false;
                            Core.Instance.savePlayerDataInProgress = false;
                        }
                    },
                    error => {
                        Debug.Log("Got error setting user data Ancestor to Arthur");
                        Debug.Log(error.GenerateErrorReport());
                        saveIssues = true;
                        Core.Instance.savePlayerDataRequest = true;
                        Core.Instance.savePlayerDataInProgress = false;
                    }
                );
            } else {
                Debug.LogWarning("You are trying to save user data without user login");
                Core.Instance.savePlayerDataRequest = true;
                Core.Instance.savePlayerDataInProgress = false;
            }
            // Runs at once on every call, before any cloud callback and whatever the login state,
            // so the device copy is written on each save attempt.
            SaveLocal();
        }

        private void onLoginSuccess()
        {
            Debug.Log("login success " + PlayFabUserId);
            
            AppMetrica.Instance.SetUserProfileID(PlayFabUserId);

            // Both requests start together, and completion is signalled by getUserData alone, so
            // the game can go on before the remote settings arrive.
            getUserData();

            getTitleData();
        }

        private void onLoginError(PlayFabError error)
        {
            if (error != null)
                Debug.LogError(error.GenerateErrorReport());
            // A login failure reports false, and Core then goes offline with whatever LoadLocal
            // put into Core.Player.
            if (OnAuthComplete != null)
                OnAuthComplete(false);
        }

        private void getTitleData()
        {
            PlayFabClientAPI.GetTitleData(new GetTitleDataRequest(), result => {
                Debug.Log("Got title data success");
                // Keys not matched by a case fall to default and are ignored. A value that does
                // not parse leaves 0, which the > 0 checks skip, so the manager keeps its built-in
                // value.
                foreach (KeyValuePair<string, string> entry in result.Data) {
                    switch (entry.Key) {
                        case "show_ads_after_n_actions_android":
                            var newPeriod = 0;
                            int.TryParse(result.Data["show_ads_after_n_actions_android"], out newPeriod);
                            if (newPeriod > 0 && Core.PeriodicAds != null) {
                                Core.PeriodicAds.UpdatePeriod(newPeriod);
                            }
                            break;
                        case "show_banner_from_monster_android":
                            var startMonster = 0;
                            int.TryParse(result.Data["show_banner_from_monster_android"], out startMonster);
                            if (startMonster > 0 && Core.Banner != null) {
                                Core.Banner.SetMonsterId(startMonster);
                            }
                            break;
                        case "show_banner_on_planets_android":
                            var strPlanets = result.Data["show_banner_on_planets_android"];
                            if (!string.IsNullOrEmpty(strPlanets)) {
                                // A list such as "3,5,x" becomes [3, 5, 0]. Entries that do not
                                // parse turn into planet ID 0 rather than being dropped, and the
                                // array replaces the banner's whole list.
                                var arr = strPlanets.Split(',');
                                if (arr != null && Core.Banner != null) {
                                    var planets = new int[arr.Length];
                                    for (int i = 0; i < arr.Length; ++i) {
                                        var id = arr[i];
                                        var localId = 0;
                                        int.TryParse(id, out localId);
                                        planets[i] = localId;
                                    }
                                    Core.Banner.SetPlanets(planets);
                                }
                            }
                            break;
                        case "show_banner_on_planets_ios":
                            break;
                        default:
                            break;
                    }
                }
            }, error => {
                Debug.LogWarning("Got error retrieving title data:");
            }
            );
        }

        private void getUserData()
        {
            PlayFabClientAPI.GetUserData(new GetUserDataRequest { PlayFabId = PlayFabUserId }, result =>         
            {
                Debug.Log("Got user data success");
                // processUserData returns false only for a null result or null Data. An exception
                // thrown while parsing leaves this callback before either branch raises
                // OnAuthComplete.
                if (processUserData(result)) {
                    if (OnAuthComplete != null)
                        OnAuthComplete(true);
                }
                else {
                    Debug.LogError("Process user data error");
                    if (OnAuthComplete != null)
                        OnAuthComplete(false);
                }         
            }, error => {
                // A fetch error is handled like a login error and reports false.
                Debug.Log("Got error retrieving user data:");
                onLoginError(error);
            }
            );
        }

        /// <summary>
        /// Merges the cloud save into Core.Player and finishes player setup. It runs on every
        /// successful fetch, even when the cloud fields are not applied.
        /// </summary>
        private bool processUserData(GetUserDataResult result)
        {
            if ((result == null) || (result.Data == null))
                return false;
            
            var player = Core.Player;
                    
            // Version decides which copy wins. With local 12 and cloud 15 the cloud fields
            // overwrite the local ones; with 15 and 15, or 15 and 12, local progress stays. A
            // missing Version counts as 0, so cloud data without it never overwrites a
            // non-negative local version.
            var resultVersion = 0L;
            if (result.Data.ContainsKey(PlayerData.VERSION))
                resultVersion = Int64.Parse(result.Data[PlayerData.VERSION].Value);
            var localVersion = player.Version;
            
            // Each key is optional, and a missing key keeps its local value, so a partial cloud
            // save mixes with local fields. int.Parse, Int64.Parse and BigInt.Parse throw on
            // malformed text.
            if (localVersion < resultVersion) {
                if (result.Data.ContainsKey(PlayerData.STARTER_PACK))
                    player.StarterPack = int.Parse(result.Data[PlayerData.STARTER_PACK].Value);
                if (result.Data.ContainsKey(PlayerData.GLOBAL_VERSION))
                    player.GlobalVersion = int.Parse(result.Data[PlayerData.GLOBAL_VERSION].Value);
                if (result.Data.ContainsKey(PlayerData.MONEYSOFT))
                    player.MoneySoft = BigInt.Parse(result.Data[PlayerData.MONEYSOFT].Value);
                if (result.Data.ContainsKey(PlayerData.MONEYHARD))
                    player.MoneyHard = BigInt.Parse(result.Data[PlayerData.MONEYHARD].Value);
                if (result.Data.ContainsKey(PlayerData.NO_ADS))
                    player.NoAds = int.Parse(result.Data[PlayerData.NO_ADS].Value);
                if (result.Data.ContainsKey(PlayerData.TIMERS))
                    player.Timers = JsonUtility.FromJson<PlayerTimers>(result.Data[PlayerData.TIMERS].Value);
                if (result.Data.ContainsKey(PlayerData.MISSIONS))
                    player.Missions = JsonUtility.FromJson<MissionsSave>(result.Data[PlayerData.MISSIONS].Value);
                if (result.Data.ContainsKey(PlayerData.PLANETS_SAVE))
                    player.PlanetsSave = JsonUtility.FromJson<PlanetsSave>(result.Data[PlayerData.PLANETS_SAVE].Value);
                player.DefaultData = false;
            }
            
            // A save whose GlobalVersion is below 76, from the cloud or from the device, is reset
            // to the default start. LoadLocal runs the same check.
            if (player.GlobalVersion < PlayerData.GLOBAL_VERSION_VALUE) {
                player.DefaultStart();
            }
            
            // Initialized must be true before CallOnChanged, since BoostersManager ignores change
            // events until then. The change event also makes Core mark a pending cloud save and
            // rewrite the local file.
            player.Initialized = true;
            player.Init();
            player.CallOnChanged();
            return true;
        }
        
        /// <summary>
        /// Serializes the whole Core.Player with Newtonsoft.Json into the file "save" under
        /// persistentDataPath, replacing its contents. Any exception is only logged.
        /// </summary>
        public void SaveLocal()
        {
            try {
                var file = Application.persistentDataPath + "/save";
                var data = JsonConvert.SerializeObject(Core.Player);
                File.WriteAllText(file, data);
            }
            catch (Exception e) {
                if (e != null)
                    Debug.LogError(e.Message);
            }
        }

        /// <summary>
        /// Core.initPreload calls this before connecting, so Core.Player holds device progress
        /// before processUserData compares versions. A missing file starts a default player, and a
        /// read or parse failure is logged and leaves Core.Player untouched. Loaded data is copied
        /// into the existing Core.Player object, which is never replaced, so handlers subscribed to
        /// it stay attached.
        /// </summary>
        public void LoadLocal()
        {
            try {
                var path = Application.persistentDataPath + "/save";
                if (File.Exists(path)) {
                    var data = File.ReadAllText(path);
                    var playerData = JsonConvert.DeserializeObject<PlayerData>(data);
                    if (playerData.GlobalVersion < PlayerData.GLOBAL_VERSION_VALUE) {
                        playerData.DefaultStart();
                    }
                    Core.Player.CopyPlayerFrom(playerData);
                } else {
                    Core.Player.DefaultStart();
                }
            }
            catch (Exception e) {
                if (e != null)
                    Debug.LogError(e.Message);
            }
        }
    }
}
