// The scene's pointer-event trigger (what an EventTrigger component in the scene does): forwards a press and a
// release on its object to the methods the scene wires, e.g. AlsavoController.PointerDown / PointerUp.
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GamePlayer
{
    public class PointerTrigger : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public Action Down;
        public Action Up;

        public void OnPointerDown(PointerEventData eventData) => Down?.Invoke();

        public void OnPointerUp(PointerEventData eventData) => Up?.Invoke();
    }
}
