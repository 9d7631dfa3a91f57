/*
 * Single-instance camera helper. It lerps the orthographic size between two preset sizes, plays a
 * shake animation, and moves the camera object toward a position over half a second. Zooming uses
 * unscaled time, so it runs even at time scale zero, while moving uses scaled time. ZoomIn and
 * ZoomOut stop all coroutines on this component, including a running move.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraController : MonoBehaviour
{
    public Camera targetCamera;

    [SerializeField]
    private Animator anim;

    [Space(10), SerializeField]
    private float zoomInTime = 1;
    [Space(10), SerializeField]
    private float zoomInSize = 1;

    [SerializeField]
    private float zoomOutTime = 0.5f;
    [SerializeField]
    private float zoomOutSize = 5;

    [SerializeField]
    private Vector3 firstPos = new Vector3 (0, 0, -10);

    private Coroutine shakeEffectCor;
    private Coroutine moveCor;

    static CameraController instance;
    public static CameraController Instance => instance;
    private void Awake ()
    {
        // A later copy destroys its own object at once, so the first instance is kept.
        if (instance)
        {
            DestroyImmediate (gameObject);
            return;
        }

        instance = this;
    }

    private void OnValidate ()
    {
        if (anim == null)
            anim = GetComponent<Animator> ();
    }

    public void ZoomIn ()
    {
        StopAllCoroutines ();
        StartCoroutine (IeZoomInOut (true));
    }

    public void ZoomOut (UnityEngine.Events.UnityAction callback = null)
    {
        StopAllCoroutines ();
        StartCoroutine (IeZoomInOut (false, callback));
    }

    IEnumerator IeZoomInOut (bool isZoomIn, UnityEngine.Events.UnityAction callback = null)
    {
        var nowTime = 0f;
        var zoomTime = isZoomIn ? zoomInTime : zoomOutTime;
        // A zoom always starts from the opposite preset size, not from the camera's current size.
        var nowSize = isZoomIn ? zoomOutSize : zoomInSize;
        var finishSize = isZoomIn ? zoomInSize : zoomOutSize;

        while (nowTime < zoomTime)
        {
            nowTime += Time.unscaledDeltaTime;
            // nowSize is fed back each frame, so the approach speeds up. With zoomTime 1 and 0.1 s
            // frames, the first step covers 10% of the gap and the next covers 20% of what
            // remains, reaching the target at nowTime 1.
            nowSize = Mathf.Lerp (nowSize, finishSize, nowTime / zoomTime);
            targetCamera.orthographicSize = nowSize;
            yield return null;
        }
        targetCamera.orthographicSize = finishSize;
        // The callback runs only if the zoom finishes without being stopped.
        callback?.Invoke ();
    }

    #region ShakeEffect
    public void ShakeEffect (float offset = 1)
    {
        anim.Play ("Shake");
        // The animator speed stays at offset for later animations too.
        anim.speed = offset;
    }
    /// <summary>
    /// Jitters the camera by up to 0.025 × offset per frame for half a second, then puts it back at
    /// firstPos.
    /// </summary>
    IEnumerator IeShakeEffect (float offset)
    {
        var nowTime = 0f;
        var shakeTime = 0.5f;
        var moveDis = 0.025f;

        while (nowTime < shakeTime)
        {
            nowTime += Time.deltaTime;
            transform.position += (Vector3) Random.insideUnitCircle * moveDis * offset;
            yield return null;
        }
        transform.position = firstPos;
        shakeEffectCor = null;
    }
    #endregion ShakeEffect

    public void MoveTo (Vector3 pos)
    {
        // A new move replaces any running one rather than queueing behind it.
        if (moveCor != null)
            StopCoroutine (moveCor);
        moveCor = StartCoroutine (IeMoveTo (pos));
    }
    IEnumerator IeMoveTo (Vector3 pos)
    {
        var nowTime = 0f;
        var maxTime = 0.5f;

        while (nowTime < maxTime)
        {
            nowTime += Time.deltaTime;
            // The factor grows to 1 as nowTime reaches maxTime, and Lerp clamps the last frame's
            // factor above 1.
            transform.position = Vector3.Lerp (transform.position, pos, nowTime / maxTime);
            yield return null;
        }
        transform.position = pos;
        moveCor = null;
    }
    public void MoveToFirstPos ()
    {
        MoveTo (firstPos);
    }

    public void MoveToFirstPosRN ()
    {
        // Jumps at once and does not stop a running move, which keeps moving.
        transform.position = firstPos;
    }
}
