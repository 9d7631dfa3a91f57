/*
 * Its tutorial-completion logging method has an empty body, so calling it does nothing.
 */
using UnityEngine;
using Facebook.Unity;
using UnityEngine.UI;

public class FbManager : MonoBehaviour
{

    public void LogCompleteTutorialEvent(string contentData, string contentId, bool success)
    {
    }
}
