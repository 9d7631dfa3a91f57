/*
 * Demo screen that binds the user's account state to UI widgets. On Start it fills the labels from
 * the loaded config and User data, selects the language option whose label matches User.language,
 * and subscribes to mail count changes. Nickname and language changes show CommonLoading before
 * the User call and close it in the completion callback. Block shows the loader and leaves it
 * open.
 */
using System;
using AlsaVo;
using UnityEngine;
using UnityEngine.UI;

public class AlsaVoDemo : MonoBehaviour
{
    public DemoConfig config;
    public Text textConfig;
    public Text textDuoUserId;
    public LocalTextComponent textIsTestUser;
    public Toggle toggleSyncGooglePlayGame;
    public Text textMailCount;
    public InputField inputNickname;
    public Dropdown dropdownLanguage;

    private void Start ()
    {
        config.Load ((res) =>
        {
            textConfig.text = config.Json;
        });
        textDuoUserId.text = "duo_user_id : " + User.duoUserId + " / " + User.data.nickname;
        if (User.data.is_tester)
            textIsTestUser.SetTextId ("words", "testUser");
        toggleSyncGooglePlayGame.isOn = User.data.google_play_game_uid != null;
        inputNickname.text = User.data.nickname;

        textMailCount.text = User.MailCount.ToString ();
        // The handler rereads User.MailCount, so the label follows every count change after Start.
        User.AddChangeMailCountEvent (() =>
        {
            textMailCount.text = User.MailCount.ToString ();
        });

        // i tracks the option index; if several labels match User.language, the last match wins.
        var i = 0;
        foreach (Dropdown.OptionData item in dropdownLanguage.options)
        {
            if (item.text.ToString () == User.language)
                dropdownLanguage.value = i;

            i++;
        }
    }

    void OnCheck (User.JsonCheck res)
    {
        textMailCount.text = res.new_mail_count.ToString ();
    }

    public void SyncGooglePlayGame ()
    {
        // An already-on toggle is only switched off here, with no User call; an off toggle starts
        // the sync, and the callback sets it to the reported result.
        if (toggleSyncGooglePlayGame.isOn)
        {
            toggleSyncGooglePlayGame.isOn = false;
            return;
        }
        User.SyncGooglePlayGame (isSync =>
        {
            toggleSyncGooglePlayGame.isOn = isSync;
        });
    }

    public void Block ()
    {
        CommonLoading.Instance.Show ();
        User.SetBlock (User.BlockCode.ManipulateData);
    }

    public void ChangeNickname ()
    {
        CommonLoading.Instance.Show ();
        User.SetNickname (inputNickname.text, (success) =>
        {
            CommonLoading.Instance.Close ();
            if (success)
                textDuoUserId.text = "duo_user_id : " + User.duoUserId + " / " + User.data.nickname;
        });
    }

    public void ChangeLanguage ()
    {
        CommonLoading.Instance.Show ();
        // The caption must be the exact name of a SystemLanguage member, such as "Korean".
        // Otherwise Enum.Parse throws before SetLanguage runs, and the loader stays shown.
        User.SetLanguage ((SystemLanguage) Enum.Parse (typeof (SystemLanguage), dropdownLanguage.captionText.text), () =>
        {
            CommonLoading.Instance.Close ();
        });
    }
}
