using System.Collections;
using UnityEngine;

namespace AlsaVo
{
  /// <summary>
  /// The SDK's start object, held by the first scene and kept across scene loads. On Start it signs
  /// the device in through User.Auth (join the first time, login after); once signed in it checks
  /// the server every checkInterval seconds for the mail count and an urgent notice.
  /// </summary>
  public class Init : MonoBehaviour
  {
    const string USER_REQUEST_REVIEW = "USER_REQUEST_REVIEW";

    static Init instance;
    public static Init Instance { get { return instance; } }

    public static bool IsUserReviewed
    {
      get { return PlayerPrefs.GetInt(ConstValue.USER_REVIEWED, 0) == 1; }
      set { SetFlag(ConstValue.USER_REVIEWED, value); }
    }

    public static bool IsUserRequestReview
    {
      get { return PlayerPrefs.GetInt(USER_REQUEST_REVIEW, 0) == 1; }
      set { SetFlag(USER_REQUEST_REVIEW, value); }
    }

    static void SetFlag(string key, bool value)
    {
      PlayerPrefs.SetInt(key, value ? 1 : 0);
      PlayerPrefs.Save();
    }

    [SerializeField] float checkInterval = 60f;
    string shownNotice = "";

    void Awake()
    {
      if (instance && instance != this)
      {
        Destroy(gameObject);
        return;
      }
      instance = this;
      DontDestroyOnLoad(gameObject);
    }

    void Start()
    {
      CommonLoading.Instance.Show();
      User.Auth(OnAuth);
    }

    void OnAuth(bool success)
    {
      CommonLoading.Instance.Close();
      if (!success)
      {
        // A refused login has already shown its own message.
        if (!CommonError.Instance.IsOpen)
        {
          CommonError.Instance.Show("ERROR", Language.Instance.Get("error", "signInFailed"));
        }
        return;
      }
      Debug.Log("AlsaVo: signed in as " + User.duoUserId + " / " + User.data.nickname);
      StartCoroutine(CheckRepeating());
    }

    IEnumerator CheckRepeating()
    {
      var wait = new WaitForSecondsRealtime(checkInterval);
      while (true)
      {
        User.Check(OnCheck);
        yield return wait;
      }
    }

    void OnCheck(User.JsonCheck res)
    {
      User.MailCount = res.new_mail_count;
      if (!string.IsNullOrEmpty(res.urgent_notice) && res.urgent_notice != shownNotice && UrgentNotice.Instance)
      {
        shownNotice = res.urgent_notice;
        UrgentNotice.Instance.Show(res.urgent_notice, true);
      }
    }

    /// <summary>
    /// Re-reads the language table for User.language and refreshes the texts on screen.
    /// </summary>
    public void Reload()
    {
      Language.Instance.Load();
      foreach (LocalTextComponent text in FindObjectsOfType<LocalTextComponent>())
      {
        text.Refresh();
      }
    }
  }
}
