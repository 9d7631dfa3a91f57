/*
 * Keeps the player's account and settings on the device and talks to the game server for login,
 * mail, language, nickname, block and offline purchase calls. Account id, token, language and push
 * token are read and written through PlayerPrefs, so each value persists across launches. Auth
 * must run first: it creates the mail-count event and picks join or login, and these fill the
 * shared data object and the stored credentials that later requests send. Server calls post form
 * dictionaries through Request, and most run their callback only when the response has no error.
 */
using System.Text;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SocialPlatforms;
using Google;
using Google.Impl;
using Google.MiniJSON;
using Firebase;
using Firebase.Messaging;

namespace AlsaVo
{
  public static class User
  {
    /// <summary>
    /// Builds the default from the device language: plain Chinese counts as ChineseSimplified, and
    /// anything not in supportLanguage becomes English. A stored "language" preference wins over
    /// that default. For example, a German device with nothing stored returns "English", and a
    /// Japanese device returns "Japanese".
    /// </summary>
    public static string language {
      get
      {
        SystemLanguage language = Application.systemLanguage;
        if (language == SystemLanguage.Chinese) {
          language = SystemLanguage.ChineseSimplified;
        }

        bool isSupportLanguage = false;
        for (int i = 0; i < supportLanguage.Length; ++i)
        {
          if (supportLanguage[i] == language)
          {
            isSupportLanguage = true;
            break;
          }
        }

        if (!isSupportLanguage)
        {
          language = SystemLanguage.English;
        }
        return PlayerPrefs.GetString("language", language.ToString());
      }
      private set
      {
        // Saving right away keeps the choice if the app closes before PlayerPrefs would otherwise
        // write to disk.
        PlayerPrefs.SetString("language", value);
        PlayerPrefs.Save();
      }
    }

    public static string fcmToken
    {
      get
      {
        // Returns null when no push token has been stored yet.
        return PlayerPrefs.GetString(Key.fcm_token, null);
      }
      private set
      {
        PlayerPrefs.SetString(Key.fcm_token, value);
        PlayerPrefs.Save();
      }
    }

    /// <summary>
    /// Sends only the receipt, with no user id or token. The callback runs only when the request
    /// succeeds.
    /// </summary>
    public static void PurchaseForOffline_AOS(string receipt, UnityAction<Response> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.receipt, receipt);
      Request.Instance.Post("https://api.example/game/user/purchaseForOfflineUser", post, delegate (Response res)
      {
        if (res.error == null)
        {
          callback(res);
        }
      });
    }

    /// <summary>
    /// Same endpoint as the Android call, with the store's currency code and amount added.
    /// </summary>
    public static void PurchaseForOffline_IOS(string receipt, string price_currency_code, string price_amount, UnityAction<Response> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.receipt, receipt);
      post.Add(Key.price_currency_code, price_currency_code);
      post.Add(Key.price_amount, price_amount);
      Request.Instance.Post("https://api.example/game/user/purchaseForOfflineUser", post, delegate (Response res)
      {

        if (res.error == null)
        {
          callback(res);
        }
      });
    }

    public static void SetLanguage(SystemLanguage language, UnityAction callback)
    {
      // If the requested language already matches the current one, nothing is sent.
      if (language.ToString() == User.language)
      {
        return;
      }

      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.replace_language, language.ToString());
      post.Add(Key.duo_user_id, duoUserId.ToString());
      post.Add(Key.duo_token, duoToken);
      Request.Instance.Post("https://api.example/game/user/setLanguage", post, delegate (Response res)
      {
        if (res.error == null)
        {
          // The new language is stored before the reload, so anything Init reloads already reads
          // the new value.
          User.language = language.ToString();
          Init.Instance.Reload();
          callback();
        }
      });
    }

    /// <summary>
    /// Stays null until Auth creates it, so listeners can only be added, and MailCount only set,
    /// after Auth.
    /// </summary>
    static UnityEvent eventMailCountChanged;
    public static void AddChangeMailCountEvent(UnityAction action)
    {
      eventMailCountChanged.AddListener(action);
    }

    static int mailCount = 0;
    public static int MailCount
    {
      get
      {
        return mailCount;
      }
      internal set
      {
        // Listeners are told on every assignment, even when the count does not change.
        mailCount = value;
        eventMailCountChanged.Invoke();
      }
    }

    /// <summary>
    /// Claims one mail by id for the logged-in user. The callback runs only on success, with the
    /// raw response.
    /// </summary>
    public static void ReceiveMail(int mail_id, UnityAction<Response> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.duo_user_id, duoUserId.ToString());
      post.Add(Key.duo_token, duoToken);
      post.Add(Key.mail_id, mail_id.ToString());
      Request.Instance.Post("https://api.example/game/user/receiveMail", post, delegate (Response res)
      {
        if (res.error == null)
        {
          callback(res);
        }
      });
    }

    public static void GetNewMailList(UnityAction<Response> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.duo_user_id, duoUserId.ToString());
      post.Add(Key.duo_token, duoToken);
      Request.Instance.Post("https://api.example/game/user/getMailList", post, delegate (Response res)
      {
        if (res.error == null)
        {
          callback(res);
        }
      });
    }

    #region block
    /// <summary>
    /// Each code is sent to the server by its enum name, such as "ManipulateData".
    /// </summary>
    public enum BlockCode
    {
      ManipulateStaticData,
      ManipulateData,
    }
    public static void SetBlock(BlockCode blockCode)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.block_code, blockCode.ToString());
      post.Add(Key.duo_user_id, duoUserId.ToString());
      post.Add(Key.duo_token, duoToken);
      Request.Instance.Post("https://api.example/game/user/setBlock", post, delegate (Response res)
      {
        if (res.error == null)
        {
          // The message text comes from the server's language tag and id, turned into text by
          // Language.
          CommonError.Instance.Show("BLOCKED", Language.Instance.Get(res.json.languageTag, res.json.languageId));
        }
      });
    }
    #endregion

    #region auth
    [System.Serializable]
    public class JsonCheck : JsonBase
    {
      public string urgent_notice;
      public string server_state;
      public int new_mail_count;
      public bool is_blocked;
    }

    /// <summary>
    /// Sends only the user id, without the token. On success the result text is parsed into
    /// JsonCheck for the callback.
    /// </summary>
    public static void Check(UnityAction<JsonCheck> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.duo_user_id, duoUserId.ToString());
      Request.Instance.Post("https://api.example/game/user/check", post, delegate (Response res)
      {
        if (res.error == null)
        {
          callback(JsonUtility.FromJson<JsonCheck>(res.resultText));
        }
        else
        {
          // On a failed check, CancelInvoke is called on Init.
          Init.Instance.CancelInvoke();
        }
      });
    }
    
    [System.Serializable]
    public sealed class JsonAuth : JsonBase
    {
      public int duo_user_id = -1;
      public string duo_token;
      public string nickname;
      public string google_play_game_uid;
      public string game_center_uid;
      public bool is_tester;
      public bool is_blocked;
    }

    /// <summary>
    /// Shared account record: join and login replace it with the server's reply, and SetNickname
    /// updates its nickname.
    /// </summary>
    public static JsonAuth data = new JsonAuth();

    public static void SetNickname(string nickname, UnityAction<bool> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.nickname, nickname);
      post.Add(Key.duo_user_id, duoUserId.ToString());
      post.Add(Key.duo_token, duoToken);
      Request.Instance.Post("https://api.example/game/user/setNickname", post, delegate (Response res)
      {
        if (res.error == null)
        {
          // An empty language tag means the server accepted the nickname. Any tag is a message key
          // explaining the refusal, which is shown before the callback gets false.
          if(string.IsNullOrEmpty(res.json.languageTag))
          {
            data.nickname = nickname;
            callback(true);
          }
          else
          {
            Confirm.Instance.Show("NOTICE", Language.Instance.Get(res.json.languageTag, res.json.languageId), null, false);
            callback(false);
          }
        }
      });
    }

    public static int duoUserId
    {
      get
      {
        // -1 means no account is stored yet. Auth relies on this value.
        return PlayerPrefs.GetInt(Key.duo_user_id, -1);
      }
      set
      {
        PlayerPrefs.SetInt(Key.duo_user_id, value);
        PlayerPrefs.Save();
      }
    }

    public static string duoToken
    {
      get
      {
        return PlayerPrefs.GetString(Key.duo_token, null);
      }
      set
      {
        PlayerPrefs.SetString(Key.duo_token, value);
        PlayerPrefs.Save();
      }
    }

    /// <summary>
    /// Languages the language property accepts as they are. Any other device language falls back to
    /// English.
    /// </summary>
    static SystemLanguage[] supportLanguage = new SystemLanguage[]
    {
      SystemLanguage.Korean,
      SystemLanguage.ChineseSimplified,
      SystemLanguage.ChineseTraditional,
      SystemLanguage.English,
      SystemLanguage.Japanese
    };

    public static void Auth(UnityAction<bool> callback)
    {
      // A fresh event is created on every Auth call, so listeners added before that call are
      // dropped.
      eventMailCountChanged = new UnityEvent();

      // Login needs both a stored id and a token. Missing either one registers a new account
      // instead.
      if (duoUserId != -1 && !string.IsNullOrEmpty(duoToken))
      {
        DuoLogin(callback);
      }
      else
      {
        DuoJoin(callback);
      }
    }

    public static void FcmInit()
    {
    }

    public static void OnTokenReceived(object sender, TokenReceivedEventArgs token)
    {
    }

    public static void OnMessageReceived(object sender, MessageReceivedEventArgs e)
    {
    }

    public static void SetFcmToken(UnityAction<bool> callback)
    {
    }
    #endregion auth

    #region login
    /// <summary>
    /// Registers this device as a new account and stores the returned id and token in PlayerPrefs
    /// for later logins.
    /// </summary>
    static void DuoJoin(UnityAction<bool> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.device_id, SystemInfo.deviceUniqueIdentifier);
      post.Add(Key.device_model, SystemInfo.deviceModel);
      post.Add(Key.device_type, SystemInfo.deviceType.ToString());
      post.Add(Key.operating_system, SystemInfo.operatingSystem);
      Request.Instance.Post("https://api.example/game/user/join", post, delegate (Response res)
      {
        if (res.error == null)
        {
          data = JsonUtility.FromJson<JsonAuth>(res.resultText);
          duoUserId = data.duo_user_id;
          duoToken = data.duo_token;
          User.FcmInit();
          callback(true);
        }
        else
        {
          callback(false);
        }
      });
    }

    /// <summary>
    /// Logs in with the stored id and token. The callback gets true only on success.
    /// </summary>
    static void DuoLogin(UnityAction<bool> callback)
    {
      Dictionary<string, string> post = new Dictionary<string, string>();
      post.Add(Key.duo_user_id, duoUserId.ToString());
      post.Add(Key.duo_token, duoToken);
      Request.Instance.Post("https://api.example/game/user/login", post, delegate (Response res)
      {
        if (res.error == null)
        {
          data = JsonUtility.FromJson<JsonAuth>(res.resultText);
          // As with SetNickname, an empty language tag marks success. Only the id is written back,
          // so the stored token stays as it was.
          if (string.IsNullOrEmpty(data.languageTag))
          {
            duoUserId = data.duo_user_id;
            User.FcmInit();
            callback(true);
            return;
          }
          // Both a server-reported error and a failed request end in callback(false) below.
          CommonError.Instance.Show("ERROR", Language.Instance.Get(res.json.languageTag, res.json.languageId));
        }
        callback(false);
      });
    }
    #endregion login

    #region gpg
    public static void SyncGooglePlayGame(UnityAction<bool> callback)
    {
      // If the player is already signed in, the callback gets true at once without asking the
      // platform again.
      if (Social.localUser.authenticated)
      {
        callback(true);
      }
      else
      {
        Social.localUser.Authenticate((bool success) => {
          callback(success);
        });
      }
    }

    static readonly string[] achievementKey = new[]{
      "ACHIEVEMENT_ID_01",
      "ACHIEVEMENT_ID_02",

      "ACHIEVEMENT_ID_03",
      "ACHIEVEMENT_ID_04",

      "ACHIEVEMENT_ID_05",
      "ACHIEVEMENT_ID_06",

      "ACHIEVEMENT_ID_07",
      "ACHIEVEMENT_ID_08",

      "ACHIEVEMENT_ID_09",
      "ACHIEVEMENT_ID_10",
    };
    /// <summary>
    /// Index must be 0 to 9. Reporting 100 marks the achievement fully complete, and the result is
    /// ignored.
    /// </summary>
    public static void PostLevelAchievement(int index)
    {
      Social.ReportProgress(achievementKey[index], 100.0f, (bool success) => {});
    }

    static readonly string[] leaderboardKey = new[]{
      "LEADERBOARD_ID",
    };
    /// <summary>
    /// Only index 0 exists. The level is sent as the score, and the result is ignored.
    /// </summary>
    public static void PostLeaderboard(int index, int level)
    {
      Social.ReportScore(level, leaderboardKey[index], (bool success) => {});
    }

    public static void ShowAchievements()
    {
      Social.ShowAchievementsUI();
    }

    public static void ShowLeaderboard()
    {
      Social.ShowLeaderboardUI();
    }
    #endregion

    /// <summary>
    /// These names serve both as form field keys and, for id, token and push token, as PlayerPrefs
    /// keys.
    /// </summary>
    public static class Key
    {
      internal const string duo_user_id = "duo_user_id";
      internal const string duo_token = "duo_token";
      internal const string mail_id = "mail_id";
      internal const string google_play_game_uid = "google_play_game_uid";
      internal const string game_center_uid = "game_center_uid";
      internal const string device_id = "device_id";
      internal const string device_model = "device_model";
      internal const string device_type = "device_type";
      internal const string operating_system = "operating_system";
      internal const string nickname = "nickname";
      internal const string replace_language = "replace_language";
      internal const string block_code = "block_code";
      internal const string fcm_token = "fcm_token";
      internal const string receipt = "receipt";
      internal const string price_currency_code = "price_currency_code";
      internal const string price_amount = "price_amount";
    }
  }
}
