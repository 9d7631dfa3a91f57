/*
 * Switches scenes by name and plays an optional load sound, and starts the game logo intro
 * animation state when called.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadScene : MonoBehaviour
{
    [SerializeField]
    Animator gameLogoAnim;
    // 게임로고가 재생되야 하는 타이밍에, 다음 애니메이션으로
    const string gameLogoAnimKey = "GameLogoIntro";

    [SerializeField]
    AudioSource loadSoundAs;

    public void LoadSceneByName (string sceneName)
    {
        SceneManager.LoadScene(sceneName);

        if (loadSoundAs != null)
            loadSoundAs.Play();
    }

    public void OnGameLogOn()
    {
        gameLogoAnim.Play(gameLogoAnimKey);
    }
}
