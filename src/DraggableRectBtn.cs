/*
 * A scroll-view button that hands the press to its parent DraggableItemBtn, to start an item drag,
 * when the pointer leaves it heading mostly upward. A sideways or downward exit leaves the gesture
 * to the scroll view. OnPointerDown records the start position, resets the per-press flags and
 * posts EventClickOther with the linked button. OnPointerExit checks the direction only once per
 * press.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Image))] // 이미지가 없다면 추가해 줌
public class DraggableRectBtn : ScrollRectBtn {
    private DraggableItemBtn btn;
    private bool isUp;
    private bool isDownForDrag;
    private bool isClicked;
    private Vector2 firstPos;
    private Vector2 exitPos;

    protected override void Start() {
        base.Start();
        // GetComponentInParent also searches this object. A missing DraggableItemBtn leaves btn
        // null, and OnPointerDown then throws.
        btn = GetComponentInParent<DraggableItemBtn>();
    }

    public override void OnPointerClick(PointerEventData eventData) {
        base.OnPointerClick(eventData);
        isClicked = true;
    }

    public override void OnPointerDown(PointerEventData eventData) {
        base.OnPointerDown(eventData);
        // All per-press state is reset here, so each press starts fresh.
        isClicked = false;
        isDownForDrag = true;
        firstPos = eventData.position;
        isUp = false;
        EventManager.Instance.EventPost(ConstValue.EventClickOther, btn.linkedBtn);
    }

    public override void OnPointerUp(PointerEventData eventData) {
        base.OnPointerUp(eventData);
    }

    /// <summary>
    /// 끌어당길 때, 버튼이 활성화 되어 있을 때,
    /// 마우스가 나감, 올림 중복 방지
    /// </summary>
    /// <param name="eventData"></param>
    public override void OnPointerExit(PointerEventData eventData) {
        base.OnPointerExit(eventData);
        // isUp lets only the first exit after a press be checked; the next press resets it.
        if (isUp) {
            return;
        }
        isUp = true;
        // A completed click cancels the drag hand-off.
        if (!isClicked && isDownForDrag) {
            exitPos = eventData.position;
            Vector2 normalVector = exitPos - firstPos;
            normalVector = normalVector.normalized;
            // Normalizing doesn't change the y/|x| ratio. A move of (10, 2) gives 0.2 and returns,
            // staying a scroll, while (10, 5) gives 0.5 and starts a drag. Any downward move is
            // negative and returns. With x exactly 0, float division gives plus or minus infinity,
            // so straight up passes and straight down returns.
            if (normalVector.y / Mathf.Abs(normalVector.x) < 0.3f) {
                return;
            }
            // Starts the drag with a delay of 0 seconds, so it begins at once.
            btn.OnPointDownForStartDragInSec(0f);
            // Clears the positions and flags so a stray later exit can't start a second drag.
            firstPos = exitPos = Vector2.zero;
            isDownForDrag = false;
            isClicked = false;
        }
    }
}
