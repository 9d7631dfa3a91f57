/*
 * Floating touch joystick that publishes a unit direction in the static vector and a 0-or-1
 * moveSpeed for other code to read. The first touch that begins below the top tenth of the screen
 * claims the stick, which appears at that point. Moving that finger sets vector to the normalized
 * offset from the start point, and the base is dragged along once the finger passes the half-width
 * radius. Lifting or cancelling that finger hides the stick and zeroes both values. A disabled
 * root canvas or a zero time scale zeroes vector and hides the stick each frame.
 */
using UnityEngine;
using UnityEngine.UI;


[RequireComponent(typeof(RectTransform))]
[RequireComponent(typeof(CanvasGroup))]
public class JoystickController : MonoBehaviour
{
    Camera mainCamera;
    /// <summary>
    /// -1 means no finger is tracking the stick.
    /// </summary>
    int fingerId = -1;

    Coroutine routineKeyUpdate;

    CanvasGroup canvasGroup;

    Vector2 halfSize;
    Vector2 size;

    [SerializeField]
    Canvas rootCanvas;

    [SerializeField]
    bool IsNeedToShowJoystick = true;


    public static float moveSpeed;

    public Transform ball;


    public static Vector2 vector;
    public Vector2 startPos;

    float limitX;
    float limitY;

    bool isPushed;

    /// <summary>
    /// With IsNeedToShowJoystick off, the stick stays invisible but still works.
    /// </summary>
    float JoyStickAlpha
    {
        get { return canvasGroup.alpha; }
        set 
        {
            if (IsNeedToShowJoystick)
            {
                canvasGroup.alpha = value;
            }
            else
            {
                canvasGroup.alpha = 0.0f;
            }
            
        }
    }

    void Awake()
    {
        mainCamera = Camera.main;
        canvasGroup = GetComponent<CanvasGroup>();

        size = GetComponent<RectTransform>().sizeDelta;
        halfSize = size / 2f;
        // Touches may begin anywhere across the width but below 90% of the height, e.g. under 972
        // on a 1080-high screen.
        limitX = Screen.width * 1f;
        limitY = Screen.height * 0.9f;

        JoyStickAlpha = 0.0f;

        isPushed = false;
    }
    Vector3 ScreenToWorldPos(Vector3 screenPos)
    {
        Vector3 result = mainCamera.ScreenToWorldPoint(screenPos);
        // Drops depth so the stick sits on the z = 0 plane.
        result.z = 0;

        return result;
    }
    void Update()
    {
        if (!rootCanvas.enabled || Time.timeScale <= 0)
        {
            vector = Vector2.zero;
            JoyStickAlpha = 0.0f;

            return;
        }
        
        if (Input.touchCount > 0)
        {
            for (int i = 0; i < Input.touchCount; ++i)
            {
                Touch touch = Input.GetTouch(i);

                if (touch.phase == TouchPhase.Began)
                {
                    // Only one finger at a time; a second touch is ignored while one is tracked.
                    if (touch.position.x < limitX && touch.position.y < limitY && fingerId == -1)
                    {
                        fingerId = touch.fingerId;
                        JoyStickAlpha = 1.0f;
                        transform.position = ScreenToWorldPos(touch.position);
                        startPos = touch.position;
                        moveSpeed = 1f;
                    }

                }

                if (touch.phase == TouchPhase.Moved)
                {
                    if (fingerId == touch.fingerId)
                    {
                        Vector2 offset = touch.position - startPos;
                        Vector2 direction = offset.normalized;
                        // Unit length whatever the drag distance, and updated only on movement, so
                        // a finger held still keeps the last direction.
                        vector = direction;

                        if (offset.magnitude >= halfSize.x)
                        {
                            offset = direction * halfSize.x;
                            // Moves the start point so the finger stays exactly one radius away;
                            // with radius 100 and offset (300,0), startPos becomes the touch minus
                            // (100,0).
                            startPos = touch.position - offset;
                            transform.position = ScreenToWorldPos(startPos);

                            ball.position = ScreenToWorldPos(touch.position);
                        }
                        else
                        {
                            ball.position = ScreenToWorldPos(touch.position);
                        }
                    }

                }

                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled)
                {
                    if (fingerId == touch.fingerId)
                    {
                        JoyStickAlpha = 0.0f;
                        fingerId = -1;
                        vector = Vector2.zero;

                        moveSpeed = 0f;

                        break;
                    }
                }
            }
        } // end if
    } // end update
} // end class
