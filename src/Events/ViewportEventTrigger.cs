/*
 * Reports the pointer entering or leaving this object as a flag, false on enter and true on exit.
 * CameraController subscribes and uses the flag to allow or block rotation.
 */
using UnityEngine;
using UnityEngine.EventSystems;

namespace Dalvitix.Runtime.Events
{
    public class ViewportEventTrigger : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler
    {
        public event OnPointerEnterExitHandler PointerEnterExitEvent;

        public delegate void OnPointerEnterExitHandler(bool abilityRotation);

        public void OnPointerEnter(PointerEventData eventData)
        {
            PointerEnterExitEvent?.Invoke(false);
        }

        public void OnPointerExit(PointerEventData eventData)
        {
            PointerEnterExitEvent?.Invoke(true);
        }
    }
}
