/*
 * During a game, fades a CanvasGroup toward cleanAlpha while the tank is above the target's height
 * plus offsetY, and back toward full opacity otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class TankSightCleaner : MonoBehaviour {

    [SerializeField]
    private RectTransform targetRectTrs;
    [SerializeField]
    private CanvasGroup targetCg;

    [SerializeField]
    private float offsetY = -0.5f;
    [SerializeField]
    private float cleanAlpha = 0.25f;
    private float firstAlpha = 1;
    [SerializeField]
    private float fadeSpeed = 2;

    private void Update()
    {
        if (!TankManager.Instance.isOnGame)
        {
            return;
        }
        if (TankManager.Instance.transform.position.y > targetRectTrs.position.y + offsetY)
        {
            // Lerping by deltaTime times fadeSpeed closes about 3% of the gap each frame at 60
            // frames per second with a speed of 2.
            targetCg.alpha = Mathf.Lerp(targetCg.alpha, cleanAlpha, Time.deltaTime * fadeSpeed);
            return;
        }
        if (targetCg.alpha < 1)
        {
            targetCg.alpha = Mathf.Lerp(targetCg.alpha, firstAlpha, Time.deltaTime * fadeSpeed);
        }
    }
}
