// Stand-in for the PlayFab client SDK and its game server: in-process. Accounts by device id; user
// data per account kept in playfab-cloud.json in the data path (a null value deletes a key), so a
// second run finds the cloud copy; title data from PlayFab/title-data.json; GetTime is UTC now.
// Callbacks arrive on a later frame, like the real SDK; PLAYFAB_OFFLINE=1 makes every call fail.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab
{
    public class PlayFabError
    {
        public string ErrorMessage;
        public string GenerateErrorReport() => "PlayFab error: " + ErrorMessage;
    }

    public static class PlayFabClientAPI
    {
        private class Account
        {
            public string PlayFabId;
            public Dictionary<string, string> Data = new Dictionary<string, string>();
        }

        private static string loggedInDevice;

        private static string CloudFile => Path.Combine(Application.persistentDataPath, "playfab-cloud.json");

        private static Dictionary<string, Account> Accounts =>
            File.Exists(CloudFile) ? JsonConvert.DeserializeObject<Dictionary<string, Account>>(File.ReadAllText(CloudFile)) : new Dictionary<string, Account>();

        private static void Answer<T>(Func<T> result, Action<T> onSuccess, Action<PlayFabError> onError)
        {
            Engine.Post(() =>
            {
                if (Environment.GetEnvironmentVariable("PLAYFAB_OFFLINE") == "1")
                {
                    onError?.Invoke(new PlayFabError { ErrorMessage = "Cannot reach the PlayFab server" });
                    return;
                }
                T value;
                try { value = result(); }
                catch (InvalidOperationException e)
                {
                    onError?.Invoke(new PlayFabError { ErrorMessage = e.Message });
                    return;
                }
                onSuccess?.Invoke(value);
            });
        }

        private static Account Current(Dictionary<string, Account> accounts)
        {
            if (loggedInDevice == null || !accounts.ContainsKey(loggedInDevice)) throw new InvalidOperationException("Not logged in");
            return accounts[loggedInDevice];
        }

        public static bool IsClientLoggedIn() => loggedInDevice != null;

        public static void LoginWithAndroidDeviceID(LoginWithAndroidDeviceIDRequest request, Action<LoginResult> onSuccess, Action<PlayFabError> onError)
        {
            Answer(() =>
            {
                var accounts = Accounts;
                if (!accounts.ContainsKey(request.AndroidDeviceId))
                {
                    if (request.CreateAccount != true) throw new InvalidOperationException("Account not found");
                    accounts[request.AndroidDeviceId] = new Account { PlayFabId = Guid.NewGuid().ToString("N").Substring(0, 16).ToUpperInvariant() };
                    File.WriteAllText(CloudFile, JsonConvert.SerializeObject(accounts));
                }
                loggedInDevice = request.AndroidDeviceId;
                return new LoginResult { PlayFabId = accounts[loggedInDevice].PlayFabId };
            }, onSuccess, onError);
        }

        public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> onSuccess, Action<PlayFabError> onError)
        {
            Answer(() =>
            {
                var data = new Dictionary<string, UserDataRecord>();
                foreach (var pair in Current(Accounts).Data) data[pair.Key] = new UserDataRecord { Value = pair.Value };
                return new GetUserDataResult { Data = data };
            }, onSuccess, onError);
        }

        public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> onSuccess, Action<PlayFabError> onError)
        {
            Answer(() =>
            {
                var accounts = Accounts;
                var data = Current(accounts).Data;
                foreach (var pair in request.Data)
                {
                    if (pair.Value == null) data.Remove(pair.Key);
                    else data[pair.Key] = pair.Value;
                }
                File.WriteAllText(CloudFile, JsonConvert.SerializeObject(accounts));
                return new UpdateUserDataResult();
            }, onSuccess, onError);
        }

        public static void GetTitleData(GetTitleDataRequest request, Action<GetTitleDataResult> onSuccess, Action<PlayFabError> onError)
        {
            Answer(() => new GetTitleDataResult
            {
                Data = JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "PlayFab", "title-data.json")))
            }, onSuccess, onError);
        }

        public static void GetTime(GetTimeRequest request, Action<GetTimeResult> onSuccess, Action<PlayFabError> onError)
        {
            Answer(() => new GetTimeResult { Time = DateTime.UtcNow }, onSuccess, onError);
        }
    }
}

namespace PlayFab.ClientModels
{
    public class LoginWithAndroidDeviceIDRequest
    {
        public bool? CreateAccount;
        public string AndroidDeviceId;
    }

    public class LoginResult
    {
        public string PlayFabId;
    }

    public class UserDataRecord
    {
        public string Value;
    }

    public class GetUserDataRequest
    {
        public string PlayFabId;
    }

    public class GetUserDataResult
    {
        public Dictionary<string, UserDataRecord> Data;
    }

    public class UpdateUserDataRequest
    {
        public Dictionary<string, string> Data;
    }

    public class UpdateUserDataResult { }

    public class GetTitleDataRequest { }

    public class GetTitleDataResult
    {
        public Dictionary<string, string> Data;
    }

    public class GetTimeRequest { }

    public class GetTimeResult
    {
        public DateTime Time;
    }
}
