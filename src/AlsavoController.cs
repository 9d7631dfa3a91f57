/*
 * Tracks a held pointer as a per-frame screen-space drag. PointerDown and PointerUp switch the
 * held state and reset the reference position. Update measures mouse movement since the previous
 * frame, and the properties expose it only while the pointer is held.
 */
using UnityEngine;

public class AlsavoController : MonoBehaviour
{
    private static AlsavoController instance;
    public static AlsavoController Instance { get { return instance; } }
    private Vector2 prevInputV;
    private Vector2 dirV;

    bool isDown;

    private void Awake()
    {
        if (instance)
        {
            // A second instance destroys its whole GameObject, so Instance keeps returning the
            // first one.
            DestroyImmediate(this.gameObject);
            return;
        }
        instance = this;
    }

    public void PointerDown()
    {
        // Resetting the reference here keeps the first delta from spanning the time the pointer
        // was up.
        prevInputV = Input.mousePosition;
        isDown = true;
    }

    public void PointerUp()
    {
        prevInputV = Input.mousePosition;

        isDown = false;
    }

    void Update()
    {
        if (isDown)
        {
            // The delta is in screen pixels since the last frame; moving from (100,200) to
            // (104,203) gives (4,3).
            dirV = (Vector2)Input.mousePosition - prevInputV;
            Debug.Log(dirV);

            prevInputV = Input.mousePosition;
        }

    }

    /// <summary>
    /// 정규화된 방향 벡터 정규화에는 움직임의 방향에 대한 정보만 있다
    /// </summary>
    public Vector3 NormalDirV
    {
        get
        {
            if (isDown)
            {
                // A delta of (4,3) normalizes to (0.8,0.6), and a still pointer gives zero.
                return dirV.normalized;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    /// <summary>
    /// 포인터의 속도 벡터  정규화 하지 않음 여기에는 속도 정보까지 있다
    /// </summary>
    public Vector3 DirV
    {
        get
        {
            if (isDown)
            {
                return dirV;
            }
            else
            {
                return Vector3.zero;
            }
        }
    }

    public bool IsMoving => isDown;
}
