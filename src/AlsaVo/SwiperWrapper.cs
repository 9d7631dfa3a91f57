using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace AlsaVo
{
  /// <summary>
  /// Pages through the SwiperList pages below it. A press and release further apart than
  /// swipeDistance goes to the next (leftward) or previous (rightward) page; a shorter one is a
  /// click on the current page.
  /// </summary>
  public class SwiperWrapper : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
  {
    public event UnityAction OnChangeIndex;
    public event UnityAction OnClickCurrentIndex;

    [SerializeField] float pageWidth = 720f;
    [SerializeField] float swipeDistance = 50f;

    List<SwiperList> pages = new List<SwiperList>();
    Vector2 pressPosition;

    public int CurrentIndex { get; private set; }

    void Start()
    {
      // Pages that are already in place need no caller; a caller that builds its pages calls Init again.
      Init(CurrentIndex);
    }

    /// <summary>
    /// Gathers the pages and shows the page at index, without raising OnChangeIndex.
    /// </summary>
    public void Init(int index)
    {
      pages = new List<SwiperList>(GetComponentsInChildren<SwiperList>());
      Place(index);
    }

    public void Go(int index)
    {
      Place(index);
      if (OnChangeIndex != null)
      {
        OnChangeIndex();
      }
    }

    void Place(int index)
    {
      CurrentIndex = Mathf.Clamp(index, 0, Mathf.Max(0, pages.Count - 1));
      for (int i = 0; i < pages.Count; i++)
      {
        pages[i].transform.localPosition = new Vector3((i - CurrentIndex) * pageWidth, 0f, 0f);
      }
    }

    public void OnPointerDown(PointerEventData eventData)
    {
      pressPosition = eventData.position;
    }

    public void OnPointerUp(PointerEventData eventData)
    {
      float distance = eventData.position.x - pressPosition.x;
      if (Mathf.Abs(distance) >= swipeDistance)
      {
        Go(CurrentIndex + (distance < 0f ? 1 : -1));
      }
      else if (OnClickCurrentIndex != null)
      {
        OnClickCurrentIndex();
      }
    }
  }
}
