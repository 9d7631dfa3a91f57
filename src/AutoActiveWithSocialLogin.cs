using UnityEngine;

/// <summary>
/// Shown only while the platform user (Google Play Games) is signed in.
/// </summary>
public class AutoActiveWithSocialLogin : MonoBehaviour
{
    private void Start()
    {
        UpdateLoginState();
    }

    public void UpdateLoginState()
    {
        gameObject.SetActive(Social.localUser.authenticated);
    }
}
