/*
 * LoadScene(string) only stores the target name in a static field. When the loading scene starts,
 * the coroutine loads that scene asynchronously with activation held back, eases the progress bar
 * toward the reported progress, and lets the scene activate once the bar reaches full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadingSceneManager : MonoBehaviour
{
    public static string nextScene;
    [SerializeField]
    Image progressBar;

    string nextSceneName;

    void Start()
    {
        StartCoroutine(LoadScene());
    }

    public static void LoadScene(string sceneName)
    {
        nextScene = sceneName;
    }

    IEnumerator LoadScene()
    {
        yield return null;
        AsyncOperation op = SceneManager.LoadSceneAsync(nextScene);
        // With activation held back, progress stops at 0.9, which is why 0.9 counts as loaded
        // below.
        op.allowSceneActivation = false;
        float timer = 0.0f;
        while (!op.isDone)
        {
            yield return null;
            timer += Time.deltaTime;

            if (op.progress >= 0.9f)
            {
                // Lerp clamps t at 1, so once timer reaches 1 the fill is exactly 1 and the
                // equality check can pass.
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, 1f, timer);
                if (progressBar.fillAmount == 1.0f)
                {
                    op.allowSceneActivation = true;
                }
            }
            else
            {
                progressBar.fillAmount = Mathf.Lerp(progressBar.fillAmount, op.progress, timer);
                if (progressBar.fillAmount >= op.progress)
                {
                    // Resetting timer makes each new progress step start its ease from a small t
                    // again.
                    timer = 0f;
                }
            }
        }
    }
}
